/*
 * Adapts a stream cipher to IDataEncoder. The direction chosen at construction decides whether
 * each Encode call encrypts or decrypts, so one instance only ever works one way.
 */
namespace Norrovo.Distributor.Services.CommunicationCryptography {
    internal class ByteStreamEncoder : IDataEncoder {
        public ByteStreamEncoder(IStreamCipher encoder, CryptographyDirection crytographyDirection) {
            _encoder = encoder;
            _cryptographyDirection = crytographyDirection;
        }

        public byte[] Encode(byte[] data) {
            switch (_cryptographyDirection) {
                case CryptographyDirection.Encrypt: return _encoder.Encrypt(data);
                case CryptographyDirection.Decrypt: return _encoder.Decrypt(data);
                // Reached only for values outside the two named directions, such as an integer
                // cast to the enum.
                default:
                    throw new System.InvalidOperationException();
            }
        }

       
        private IStreamCipher _encoder;
        private CryptographyDirection _cryptographyDirection;
    }
}
