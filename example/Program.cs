/*
 * Reads data and a two-byte key as hex arguments, runs the keyed mask, the keyless whitening and
 * the descrambling each on a separate copy of the data, and prints the three results as hex.
 */
using System;
using CRC;

namespace Example
{
    /// <summary>
    /// Applies each of the three calls to its own copy of the data given as hex.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Without both arguments, it prints usage to standard error and exits with 1.
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- <data as hex> <key as hex, two bytes>");
                return 1;
            }
            // Convert.FromHexString throws on odd-length or non-hex text, so bad input ends in an
            // exception.
            byte[] data = Convert.FromHexString(args[0]);
            byte[] key = Convert.FromHexString(args[1]);

            // Each call changes its array in place, so each one gets its own clone and no result
            // feeds the next.
            byte[] masked = (byte[])data.Clone();
            UtilsScramble.Scramble(masked, 0, masked.Length, key);
            byte[] whitened = (byte[])data.Clone();
            UtilsScramble.Scramble(whitened, 0, whitened.Length);
            byte[] descrambled = (byte[])data.Clone();
            UtilsScramble.DeScramble(descrambled, 0, descrambled.Length);

            Console.WriteLine("masked: " + Convert.ToHexString(masked));
            Console.WriteLine("whitened: " + Convert.ToHexString(whitened));
            Console.WriteLine("descrambled: " + Convert.ToHexString(descrambled));
            return 0;
        }
    }
}
