/*
 * A finished license request that can be written to a stream or to bytes, with a separate
 * binary-compatible byte form.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("4A838C4F-A926-4940-9A51-112444E37F38")]
	public interface ILicenseRequest : ILicenseRequestData, IStreamWriteable, IByteArrayWriteable
	{
		byte[] GetAsByteArrayBinaryCompatible();
	}
}
