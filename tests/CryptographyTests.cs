/*
 * Round-trip tests for the communication cryptography. They cover a symmetric stream encoder keyed
 * by a shared session key, and RSA signing and encryption with keys from a generated key set.
 */
using System.Security.Cryptography;
using System.Text;
using Norrovo.Distributor.Services.CommunicationCryptography;
using Xunit;

namespace Norrovo.Distributor.Tests
{
    public class CryptographyTests
    {
        [Fact]
        public void ArcFourEncodersOfOneKeyUndoEachOther()
        {
            var key = Encoding.UTF8.GetBytes("session key");
            var data = Encoding.UTF8.GetBytes("a message for the client");

            // Encoding with the same key in the decrypt direction must restore the input. A
            // different key must not, which shows that the output depends on the key.
            var secured = new ArcFourEncoder(key, CryptographyDirection.Encrypt).Encode(data);

            Assert.NotEqual(data, secured);
            Assert.Equal(data, new ArcFourEncoder(key, CryptographyDirection.Decrypt).Encode(secured));
            Assert.NotEqual(data, new ArcFourEncoder(Encoding.UTF8.GetBytes("other key"), CryptographyDirection.Decrypt).Encode(secured));
        }

        [Fact]
        public void GeneratedKeysSignWithThePrivateKeyAndVerifyWithThePublicOne()
        {
            // A 1024-bit key set. The client's private key signs and decrypts, and the server's
            // public key verifies and encrypts, so the two halves must belong to one pair.
            var keys = KeyProvider.GenerateKeys(1024);
            var data = Encoding.UTF8.GetBytes("signed session");

            byte[] signature;
            using (var signer = new RsaSigner(keys.ClientPrivateKey, SHA256.Create()))
            {
                signature = signer.Sign(data);
            }
            using (var verifier = new RsaSigner(keys.ServerPublicKey, SHA256.Create()))
            {
                Assert.True(verifier.Verify(data, signature));
                // Changing the data by one character must make verification fail.
                Assert.False(verifier.Verify(Encoding.UTF8.GetBytes("signed sessions"), signature));
            }
            using (var publicKey = new RsaEncrypter(keys.ServerPublicKey))
            using (var privateKey = new RsaEncrypter(keys.ClientPrivateKey))
            {
                Assert.Equal(data, privateKey.Decrypt(publicKey.Encrypt(data)));
            }
        }
    }
}
