using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElleVan
{
    /// <summary>
    /// Plays the game server on a loopback UDP port for one Connection, and builds vector memory.
    /// </summary>
    class FakeServer : IDisposable
    {
        public Connection Connection;
        private Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        private EndPoint client;
        //the ping the next frame echoes: the last one received
        public byte LastPing;

        public FakeServer()
        {
            socket.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            socket.ReceiveTimeout = 5000;
            Connection = new Connection(IPAddress.Loopback, ((IPEndPoint)socket.LocalEndPoint).Port);
        }

        public byte[] Receive()
        {
            byte[] buffer = new byte[64];
            EndPoint from = new IPEndPoint(IPAddress.Any, 0);
            int received = socket.ReceiveFrom(buffer, ref from);
            client = from;
            Array.Resize(ref buffer, received);
            if (received == 8) LastPing = buffer[7];
            return buffer;
        }

        //the keys of every keys packet waiting, ORed together
        public int DrainKeys()
        {
            int keys = 0;
            while (socket.Available > 0)
            {
                byte[] packet = Receive();
                if (packet.Length == 8) keys |= packet[6];
            }
            return keys;
        }

        public void SendText(string text)
        {
            socket.SendTo(Encoding.ASCII.GetBytes(text), client);
        }

        //a frame whose vector memory is the JMPL, the given pieces and HALT
        public void SendFrame(int frameNo, params ushort[][] pieces)
        {
            byte[] frame = new byte[1026];
            ushort[] memory = new[] { (ushort)0xe001 }.Concat(pieces.SelectMany(p => p)).Concat(new[] { (ushort)0xb000 }).ToArray();
            Buffer.BlockCopy(memory, 0, frame, 0, memory.Length * 2);
            frame[1024] = (byte)frameNo;
            frame[1025] = LastPing;
            socket.SendTo(frame, client);
        }

        //sends a frame, lets the player take it, then returns the keys it sends for it
        public int KeysFor(int frameNo, params ushort[][] pieces)
        {
            SendFrame(frameNo, pieces);
            Thread.Sleep(80);
            DrainKeys();
            Thread.Sleep(40);
            return DrainKeys();
        }

        public void Dispose()
        {
            socket.Close();
        }

        public static ushort[] Labs(int x, int y, int scale)
        {
            return new[] { (ushort)(0xa000 | y), (ushort)((scale << 12) | x) };
        }

        public static ushort[] Vctr(int opcode, int dx, int dy, int brightness)
        {
            return new[] { (ushort)((opcode << 12) | (dy < 0 ? 0x400 : 0) | Math.Abs(dy)),
                (ushort)((brightness << 12) | (dx < 0 ? 0x400 : 0) | Math.Abs(dx)) };
        }

        //a rock of shape 1 (0x8f3) at (x, y) with size scale sf
        public static ushort[] Rock(int x, int y, int sf)
        {
            return Labs(x, y, sf).Concat(new[] { (ushort)0xc8f3 }).ToArray();
        }

        //the ship at (x, y) heading up: its first two outline vectors differ by (0, 8)
        public static ushort[] Ship(int x, int y)
        {
            return Labs(x, y, 0).Concat(Vctr(6, 4, 4, 12)).Concat(Vctr(6, 4, -4, 12)).ToArray();
        }

        //a form whose handle is made, so that the player's thread can hand lines to it
        public static Form1 Form(Connection connection)
        {
            Form1 form = new Form1(connection);
            IntPtr handle = form.Handle;
            return form;
        }

        //lets the form's thread take what was handed over
        public static void Pump()
        {
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static List<string> Log(Form1 form)
        {
            Pump();
            return ((ListBox)form.Controls["logListBox"]).Items.Cast<string>().ToList();
        }

        //a player with the form and a picture of its own, as the window makes it
        public Thread Play(Form1 form, Bitmap screen)
        {
            Thread thread = Start(new Player1(Connection, "ElleVan", Graphics.FromImage(screen), form));
            Receive();
            return thread;
        }

        public static Thread Start(Player1 player)
        {
            Thread thread = new Thread(player.Run);
            thread.IsBackground = true;
            thread.Start();
            return thread;
        }
    }
}
