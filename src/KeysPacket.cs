/*
 * Collects pressed keys as bits of one integer and serializes them, with a ping byte, into an
 * eight-byte datagram after a six-byte ASCII header. keys starts at 64 and clear() returns it
 * there, so bit 64 stays set while all key bits are off. left and right exclude each other:
 * setting one clears the other.
 */
namespace ElleVan
{
    public class KeysPacket
    {
        private const int KEY_HYPERSPACE = 1;
        private const int KEY_FIRE = 2;
        private const int KEY_THRUST = 4;
        private const int KEY_RIGHT = 8;
        private const int KEY_LEFT = 16;

        public int keys;
        public char ping;

        public KeysPacket()
        {
            keys = 64;
            ping = '\0';
        }

        //converts the keystream to a byte array to send to the net
        public byte[] ToByteArray()
        {
            byte[] array = new byte[8];
            array[0] = (byte)'c';
            array[1] = (byte)'t';
            array[2] = (byte)'m';
            array[3] = (byte)'a';
            array[4] = (byte)'m';
            array[5] = (byte)'e';
            // Only the low byte of keys and ping is sent; fire plus thrust gives 64+2+4 = 70.
            array[6] = (byte)keys;
            array[7] = (byte)ping;
            return array;
        }

        public void clear()
        {
            keys = 64;
        }

        //all key inputs are stored as bits in one integer
        public void hyperspace(bool b)
        {
            if (b)
                keys |= KEY_HYPERSPACE;
            else
                keys &= ~KEY_HYPERSPACE;
        }

        public void fire(bool b)
        {
            if (b)
                keys |= KEY_FIRE;
            else
                keys &= ~KEY_FIRE;
        }

        public void thrust(bool b)
        {
            if (b)
                keys |= KEY_THRUST;
            else
                keys &= ~KEY_THRUST;
        }
        public void left(bool b)
        {
            if (b)
            {
                keys |= KEY_LEFT;
                // right(false) only clears its bit, so the two methods never call each other in a
                // loop.
                right(false);
            }
            else
                keys &= ~KEY_LEFT;
        }

        public void right(bool b)
        {
            if (b)
            {
                keys |= KEY_RIGHT;
                left(false);
            }
            else
                keys &= ~KEY_RIGHT;
        }
    }
}
