/*
 * COM interface for objects that can produce their content as a byte array.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("76EF494F-6FBC-4fdc-84F4-AE271EA08D18")]
	public interface IByteArrayWriteable
	{
		byte[] GetAsByteArray();
	}
}
