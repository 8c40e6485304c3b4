/*
 * Disposable contract to sign a byte array and to check a signature against data.
 */
using System;
namespace Norrovo.Distributor.Services
{
    interface ISigner : IDisposable
    {
        byte[] Sign(byte[] data);
        bool Verify(byte[] data, byte[] signature);
    }
}
