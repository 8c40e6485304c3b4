/*
 * Contract for decrypting a license binary and checking an encrypted/decrypted pair;
 * implementations are disposable.
 */
using System;

namespace Norrovo.Distributor.Services
{
    interface ILicenseCipher : IDisposable
    {       
        byte[] Decrypt(byte[] licenseBinary);
        bool IsValid(byte[] encrypted, byte[] decrypted);
    }
}
