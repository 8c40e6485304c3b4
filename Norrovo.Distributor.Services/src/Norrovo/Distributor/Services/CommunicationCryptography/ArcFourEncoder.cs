/*
 * Pairs an ArcFour cipher keyed from the given bytes with a ByteStreamEncoder that is fixed to one
 * direction.
 */
namespace Norrovo.Distributor.Services.CommunicationCryptography {
    internal class ArcFourEncoder : ByteStreamEncoder {
        internal ArcFourEncoder(byte[] key, CryptographyDirection cryptographyDirection)
            : base(new ArcFour(key), cryptographyDirection) {}
    }
}
