// Stand-in game server, so that ElleVan can be run here: the real server, which runs the arcade
// machine, can't be had. It speaks the same UDP protocol on 127.0.0.1 and streams the frames of a
// plain World (World.cs) to one player at a time.
//
// GameServer.exe [port] [frames]   (defaults 1979 and 3600)
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ElleVan
{
    class GameServer
    {
        private Socket socket;
        private EndPoint player;
        private int keys = 64, ping;
        private bool named;

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 1979;
            int frames = args.Length > 1 ? int.Parse(args[1]) : 3600;
            new GameServer(port).Serve(frames);
        }

        private GameServer(int port)
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.Bind(new IPEndPoint(IPAddress.Loopback, port));
            Console.WriteLine("Listening on 127.0.0.1:{0}", port);
        }

        private void Serve(int frames)
        {
            while (true)
            {
                //the first address that sends a keys packet plays
                while (player == null) Read(false);
                Console.WriteLine("Player at {0}", player);
                World world = new World();
                Stopwatch clock = Stopwatch.StartNew();
                for (int frame = 1; frame <= frames; frame++)
                {
                    while (socket.Available > 0) Read(false);
                    world.Step(keys);
                    byte[] datagram = new byte[1026];
                    Buffer.BlockCopy(world.ToVectorMemory(), 0, datagram, 0, 1024);
                    datagram[1024] = (byte)frame;
                    datagram[1025] = (byte)ping;
                    Send(datagram, player);
                    //60 frames a second
                    int wait = (int)(frame * 1000L / 60 - clock.ElapsedMilliseconds);
                    if (wait > 0) Thread.Sleep(wait);
                }
                Send(Encoding.ASCII.GetBytes("game over\r\n"), player);
                Console.WriteLine("Game over: {0} frames played, {1} rocks hit", frames, world.RocksHit);
                player = null;
                keys = 64;
                named = false;
                //what the last player sent after the end is dropped, so that the next one plays
                Thread.Sleep(500);
                while (socket.Available > 0) Read(true);
            }
        }

        //reads one datagram: keys and name from the player, busy for anyone else
        private void Read(bool drop)
        {
            byte[] buffer = new byte[64];
            EndPoint from = new IPEndPoint(IPAddress.Any, 0);
            int received;
            try
            {
                received = socket.ReceiveFrom(buffer, ref from);
            }
            catch (SocketException)
            {
                //a player that has gone away shows up here; the game goes on
                return;
            }
            if (drop) return;
            string header = Encoding.ASCII.GetString(buffer, 0, Math.Min(received, 6));
            bool keysPacket = header == "ctmame" && received == 8;
            if (player == null)
            {
                if (!keysPacket) return;
                player = from;
            }
            if (!from.Equals(player))
            {
                Send(Encoding.ASCII.GetBytes("busy 1000\r\n"), from);
                return;
            }
            if (keysPacket)
            {
                keys = buffer[6];
                ping = buffer[7];
            }
            else if (header == "ctname" && !named)
            {
                named = true;
                Console.WriteLine("Name: {0}", Encoding.UTF8.GetString(buffer, 6, received - 6).TrimEnd('\0'));
            }
        }

        private void Send(byte[] datagram, EndPoint to)
        {
            try
            {
                socket.SendTo(datagram, to);
            }
            catch (SocketException)
            {
            }
        }
    }
}
