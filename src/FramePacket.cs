/*
 * Holds one received frame, or a game-over or error result in its place. FromByteArray copies the
 * first 1026 bytes twice: raw into vectorram, and as 513 little-endian 16-bit words into
 * vectorram2. Bytes 1024 and 1025 also become frameno and ping.
 */
using System;

namespace ElleVan
{
    public class FramePacket
    {
        public char frameno;
        public char ping;
        public bool GameOver;
        public byte[] vectorram = new byte[1024 + 2];
		public ushort[] vectorram2 = new ushort[1024 / 2 + 1];
        public Exception Exception;

        public FramePacket()
        {
            GameOver = false;
            Exception = null;
        }

        public FramePacket(Boolean gameOver)
        {
            GameOver = gameOver;
            Exception = null;
        }

        public FramePacket(Exception e)
        {
            // An error also sets GameOver, so callers that stop on GameOver stop on failures too.
            GameOver = true;
            Exception = e;
        }

        public FramePacket(Boolean gameOver, Exception e)
        {
            GameOver = gameOver;
            Exception = e;
        }

        //converts the datastream received from the net to the frame packet
        public static FramePacket FromByteArray(byte[] array)
        {
            FramePacket newPacket = new FramePacket();

            // The input must hold at least 1026 bytes; bytes 0x34 then 0x12 give the word 0x1234.
            for (int i = 0; i < 1024 / 2 + 1; i++)
            {
                newPacket.vectorram2[i] = (ushort)(array[2 * i] + array[2 * i + 1] * 256);
                newPacket.vectorram[2 * i] = array[2 * i];
                newPacket.vectorram[2 * i + 1] = array[2 * i + 1];
            }

            newPacket.frameno = (char)(array[1024]);
            newPacket.ping = (char)(array[1025]);
            return newPacket;
        }
    }
}
