/*
 * Scrambles or descrambles a byte range of pData in place. The keyless Scramble and DeScramble
 * unpack each byte MSB first into one array entry per bit, run every bit through a shift register
 * held in a static field, and pack the results back. Each has its own register. Both registers are
 * shared across all calls, so concurrent calls would interfere. The keyed Scramble overload
 * instead XORs alternating bytes with key[0] and key[1].
 */
namespace CRC
{
    public static class UtilsScramble
    {
        private static uint scrambler_register;
        private static byte scramble_bit(int bit)
        {
            byte newbit;
            uint tempreg = scrambler_register;
            // The output bit is the input XOR register bits 3 and 5, so scrambled output feeds
            // back. For example, from 0xFFFFFFFF an input 0 gives 0^1^1 = 0.
            newbit = (byte)((bit ^ (tempreg >> 3) ^ (tempreg >> 5)) & 1);
            // Shifts the output into bit 0; bits pushed past bit 31 are dropped.
            tempreg = (tempreg << 1) | newbit;
            scrambler_register = tempreg;
            return newbit;
        }
        public static void Scramble(byte[] pData, int offset, int pDataLen, byte []key)
        {
 
            for (int i = 0; i < pDataLen; i += 2)
            {
                pData[offset + i] ^= key[0];
                if(pDataLen>i+1)
                pData[offset + i + 1] ^= key[1];
            }
        }
 
        public static void Scramble(byte[] pData, int offset, int pDataLen)
        {
            int i, j, len;

            byte[] pdataB = new byte[8 * pDataLen];
            for (i = 0; i < pDataLen; i++)
            {
                for (j = 0; j < 8; j++)
                    pdataB[i * 8 + j] = (byte)((pData[i + offset] >> (7 - j)) & 0x01);
            }

            len = 8 * pDataLen;
            // Resetting to all ones makes the result depend only on this call's bytes.
            scrambler_register = 0xFFFFFFFF;
            for (i = 0; i < len; i++)
            {
                pdataB[i] = scramble_bit(pdataB[i]);
            }
            for (i = 0; i < pDataLen; i++)
            {
                pData[i + offset] = 0x00;
                for (j = 0; j < 8; j++)
                    pData[i + offset] |= (byte)((pdataB[i * 8 + j] & 0x01) << (7 - j));
            }
        }
        private static byte descrambler_register = 0xff;
        private static byte descramble_bit(int bit)
        {
            uint newbit;
            byte out1 = 0;
            // The output is the input XOR register bit 0, so the input never affects the register.
            out1 = (byte)((descrambler_register & 0x01) ^ bit);
            // Feedback from bits 0, 3, 5 and 7 enters at bit 7 as the register shifts right.
            newbit = ((descrambler_register & 0x01u) ^ (uint)(descrambler_register >> 3) ^ (uint)(descrambler_register >> 5) ^ (uint)(descrambler_register >> 7)) & 0x01;
            descrambler_register = (byte)((descrambler_register >> 1) + (newbit << 7));
            return (out1);
        }
        public static void DeScramble(byte[] pData, int offset, int pDataLen)
        {
            int i, j, len;

            byte[] pdataB = new byte[8 * pDataLen];
            for (i = 0; i < pDataLen; i++)
            {
                for (j = 0; j < 8; j++)
                    pdataB[i * 8 + j] = (byte)((pData[i + offset] >> (7 - j)) & 0x01);
            }

            len = 8 * pDataLen;
            for (i = 0; i < len; i++)
            {
                // Resets at bit 0, 255, 510 and so on, counted from the start of this call.
                if ((i % 255) == 0)
                {
                    descrambler_register = 255;
                }
                pdataB[i] = descramble_bit(pdataB[i]);
            }
            for (i = 0; i < pDataLen; i++)
            {
                pData[i + offset] = 0x00;
                for (j = 0; j < 8; j++)
                    pData[i + offset] |= (byte)((pdataB[i * 8 + j] & 0x01) << (7 - j));
            }
        }


    }
}
