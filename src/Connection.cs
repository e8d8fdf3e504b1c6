using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

namespace ElleVan
{
    public class Connection
    {
        private const string GameOver = "game over\r\n";
        /// <summary>
        /// Matches a whole busy reply: 1 to 8 digits, CRLF, then only NUL padding.
        /// </summary>
        private const string Busy = "^busy (?<frames>\\d{1,8})\\r\\n\\0*$";

        private const int MaxWait = 5000;

        private IPAddress serverIp;
        private int serverPort = 1979;

        private Socket mySocket;
        /// <summary>
        /// While false, each SendPacket also resends the name.
        /// </summary>
        private bool frameReceived = false;

        
        public Connection()
        {
            byte[] ip = { 127, 0, 0, 1 };
            serverIp = new IPAddress(ip);
            mySocket = GetSocket();
        }

        public Connection(IPAddress serverIp)
        {
            this.serverIp = serverIp;
            mySocket = GetSocket();
        }

        public Connection(IPAddress serverIp, int serverPort)
        {
            this.serverIp = serverIp;
            this.serverPort = serverPort;
            mySocket = GetSocket();
        }

        public void Disconnect()
        {
            mySocket.Close();
        }

        private Socket GetSocket()
        {
            // Port 0 lets the system choose a free local port.
            EndPoint clientEndPoint = new IPEndPoint(IPAddress.Any, 0);

            Socket soc = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

            soc.ReceiveBufferSize = 1 << 11; /* 2K receive buffer */
            soc.Blocking = false;
            soc.Bind(clientEndPoint);

            return soc;
        }

        //receives a frame from the net connection and converts it accordingly
        internal FramePacket ReceivePacket()
        {
            // Checking Available first means polling never blocks on the non-blocking socket.
            if (mySocket.Available == 0) return null;

            int received = 0;

            EndPoint serverEndPoint = new IPEndPoint(serverIp, serverPort);
            byte[] frameBuffer = new byte[mySocket.Available];

            try
            {
                received = mySocket.ReceiveFrom(frameBuffer, ref serverEndPoint);
            }
            catch (Exception e)
            {
                return new FramePacket(e);
            }

            // Anything shorter than the 1026 bytes FromByteArray reads is treated as status text.
            if (received < 1026)
            {
                ASCIIEncoding asen = new ASCIIEncoding();
                string text = asen.GetString(frameBuffer);
                if (text.StartsWith(GameOver)) 
                    return new FramePacket(true);

                Regex regex = new Regex(Busy);
                Match match = regex.Match(text);

                if (match.Length > 0)
                {
                    int frames;
                    try
                    {
                        // Counts above 32767 overflow Int16 and end in the catch, giving a packet
                        // with GameOver set.
                        frames = Convert.ToInt16(match.Groups["frames"].ToString());
                    }
                    catch (Exception e)
                    {
                        return new FramePacket(e);
                    }
                    // The count is used as milliseconds: busy 0 waits 100 ms, and busy 7000 waits
                    // the 5000 ms cap.
                    if (frames == 0) frames = 100; /* magic number */

                    Console.WriteLine("Waiting {0} ms", frames);

                    Thread.Sleep((frames > MaxWait? MaxWait : frames));
                    // Returns null if nothing arrived during the wait.
                    return ReceivePacket();
                }

                //a datagram too short to hold a whole frame is not a frame
                return null;
            }
            
            frameReceived = true;
            return FramePacket.FromByteArray(frameBuffer);
        }

        internal void SendPacket(KeysPacket packet, string name)
        {
            byte[] buffer = packet.ToByteArray();

            int sent = mySocket.SendTo(buffer, buffer.Length, SocketFlags.None, new IPEndPoint(serverIp, serverPort));
            // Only ReceivePacket sets frameReceived, so the name goes out with every key packet
            // until the first full frame.
            if (!frameReceived)  SendName(name);
        }

        //send your name to the game
        private void SendName(string name)
        {
            UTF8Encoding utf8Encoding = new UTF8Encoding();

            byte[] buffer = new byte[38];
            buffer[0] = (byte)('c');
            buffer[1] = (byte)('t');
            buffer[2] = (byte)('n');
            buffer[3] = (byte)('a');
            buffer[4] = (byte)('m');
            buffer[5] = (byte)('e');

            int index = 6;
            int i = 0;
            byte[] encoded;

            while (index < buffer.Length && i < name.Length)
            {
                encoded = utf8Encoding.GetBytes(name.Substring(i, 1));
                // Stops before a character whose UTF-8 bytes would not fit, so none is split. A
                // 40-letter ASCII name keeps 32 letters, and unused bytes stay zero.
                if (encoded.Length <= buffer.Length - index)
                {
                    for (int j = 0; j < encoded.Length; j++)
                        buffer[index++] = encoded[j];
                }
                else
                    break;
                i++;
            }

            int sent = mySocket.SendTo(buffer, buffer.Length, SocketFlags.None, new IPEndPoint(serverIp, serverPort));
        }
    }
}
