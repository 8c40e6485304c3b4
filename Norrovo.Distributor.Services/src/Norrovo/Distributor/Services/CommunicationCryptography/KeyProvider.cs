/*
 * Creates a new RSA key pair of the requested size and returns it as two XML strings.
 */
using System.Security.Cryptography;

namespace Norrovo.Distributor.Services.CommunicationCryptography {
    internal static class KeyProvider {
        public static CommunicationCryptographyKeys GenerateKeys(int keySize) {
            // Generates a new RSA key pair.
            using (var rsa = new RSACryptoServiceProvider(keySize)) {
                // Passing true includes the private parameters, while false gives only the modulus
                // and exponent. The public-only string is passed to the constructor first.
                string cpk = rsa.ToXmlString(true);
                string spk = rsa.ToXmlString(false);
                return new CommunicationCryptographyKeys(spk, cpk);
            }
        }
    }
}
