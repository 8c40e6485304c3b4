/*
 * Builds a new array holding each input byte XORed with one key byte. A second pass with the same
 * key restores the input.
 */
using Microsoft.Licensing;

namespace Norrovo.Distributor.Contracts.Client {
    static class BitwiseHelpers {
        public static byte[] Xor(byte[] array, byte key) {
            var output = new byte[array.Length];
            for (var i = 0; i < array.Length; i++) {
                output[i] = (byte) (array[i] ^ key);
            }
            return output;
        }
    }
}
