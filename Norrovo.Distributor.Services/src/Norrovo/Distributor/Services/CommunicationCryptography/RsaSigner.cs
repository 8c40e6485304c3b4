/*
 * Signs and verifies byte arrays with an RSA key loaded from XML through
 * RsaEncrypter.CreateProvider, hashing with the algorithm supplied at construction. Dispose
 * releases only the provider, not the hash algorithm.
 */
using System;
using System.Security.Cryptography;

namespace Norrovo.Distributor.Services.CommunicationCryptography {
    internal class RsaSigner : IDataSigner, IDisposable {
        private readonly HashAlgorithm _hashAlgorithm;
        private readonly string _xmlKey;
        private readonly RSACryptoServiceProvider _rsa;

        public RsaSigner(string xmlKey, HashAlgorithm hashAlgorithm) {
            _hashAlgorithm = hashAlgorithm;
            _xmlKey = xmlKey;
            _rsa = RsaEncrypter.CreateProvider(_xmlKey);
        }

        public byte[] Sign(byte[] data) {
            return _rsa.SignData(data, _hashAlgorithm);
        }

        public bool Verify(byte[] data, byte[] signature) {
            // Returns false on a signature mismatch.
            return _rsa.VerifyData(data, _hashAlgorithm, signature);
        }

        public void Dispose() {
            ((IDisposable)_rsa).Dispose();
        }
    }
}
