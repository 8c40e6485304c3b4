/*
 * Contract pairing a byte-array Encrypt with a byte-array Decrypt.
 */
namespace Norrovo.Distributor.Services
{
    interface ICipher
    {
        byte[] Encrypt(byte[] data);
        byte[] Decrypt(byte[] data);
    }
}
