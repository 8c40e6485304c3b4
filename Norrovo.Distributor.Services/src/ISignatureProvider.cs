/*
 * Signs byte arrays and checks signatures; it is disposable, so callers own its disposal.
 */
using System;

internal interface ISignatureProvider : IDisposable
{
	byte[] Sign(byte[] data);

	bool Verify(byte[] data, byte[] signature);
}
