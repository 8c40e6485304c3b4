/*
 * Computes the SHA-512 digest of a byte array, which is 64 bytes, using a new hasher that is
 * disposed after each call.
 */
using System.Security.Cryptography;

namespace Norrovo.Distributor.Contracts.Client {
    static class CryptoHasher {
        public static byte[] Hash(byte[] source) {
            using (var hasher = SHA512.Create()) {
                return hasher.ComputeHash(source);
            }
        }
    }
}
