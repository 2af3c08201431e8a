/*
 * Checks the keyed mask, keyless whitening and descrambling against fixed hex outputs, each call
 * changing only the given span of the array in place.
 */
using System;
using Xunit;

namespace CRC.Tests
{
    public class UtilsScrambleTests
    {
        [Fact]
        public void MaskAlternatesKeyBytesAndUndoesItself()
        {
            byte[] data = new byte[3];
            byte[] key = { 0xAA, 0x55 };

            // On zeros the output is the key repeated: bytes 0 and 2 take 0xAA and byte 1 takes
            // 0x55. A second call with the same key brings the zeros back.
            UtilsScramble.Scramble(data, 0, data.Length, key);
            Assert.Equal(Convert.FromHexString("AA55AA"), data);
            UtilsScramble.Scramble(data, 0, data.Length, key);
            Assert.Equal(new byte[3], data);
        }

        [Fact]
        public void WhiteningGivesKnownOutputAndRestartsEachCall()
        {
            byte[] zeros = new byte[8];
            UtilsScramble.Scramble(zeros, 0, zeros.Length);
            Assert.Equal(Convert.FromHexString("0CFC33F0CFC33F0C"), zeros);

            byte[] first = Convert.FromHexString("0123456789");
            byte[] second = Convert.FromHexString("0123456789");
            UtilsScramble.Scramble(first, 0, first.Length);
            // Equal inputs whitened in separate calls come out equal, so no state carries over
            // between calls.
            UtilsScramble.Scramble(second, 0, second.Length);
            Assert.Equal(Convert.FromHexString("0DC8E842A9"), first);
            Assert.Equal(first, second);
        }

        [Fact]
        public void DescramblingGivesKnownOutputAndUndoesItself()
        {
            byte[] zeros = new byte[8];
            UtilsScramble.DeScramble(zeros, 0, zeros.Length);
            Assert.Equal(Convert.FromHexString("FF480EC09A0D70BC"), zeros);

            byte[] data = Convert.FromHexString("0123456789");
            UtilsScramble.DeScramble(data, 0, data.Length);
            Assert.Equal(Convert.FromHexString("FE6B4BA713"), data);
            // Descrambling this output again gives back the original input.
            UtilsScramble.DeScramble(data, 0, data.Length);
            Assert.Equal(Convert.FromHexString("0123456789"), data);
        }

        [Fact]
        public void SpanChangesOnlyItsOwnBytes()
        {
            byte[] buffer = new byte[10];
            // Offset 1 and length 8 cover bytes 1 to 8. Bytes 0 and 9 stay zero, and the inner
            // eight match the whitened zeros above, so the pattern starts at the offset.
            UtilsScramble.Scramble(buffer, 1, 8);
            Assert.Equal(Convert.FromHexString("000CFC33F0CFC33F0C00"), buffer);
        }

        [Fact]
        public void SpansOver1024BytesAreWhitenedAndDescrambled()
        {
            byte[] whitened = new byte[2000];
            byte[] descrambled = new byte[2000];
            UtilsScramble.Scramble(whitened, 0, whitened.Length);
            UtilsScramble.DeScramble(descrambled, 0, descrambled.Length);
            // Only the last eight bytes of each 2000-byte result are compared, checking the far
            // end of a long span.
            Assert.Equal(Convert.FromHexString("CFC33F0CFC33F0CF"), whitened[^8..]);
            Assert.Equal(Convert.FromHexString("96A5DF730CA8AFCF"), descrambled[^8..]);
        }
    }
}
