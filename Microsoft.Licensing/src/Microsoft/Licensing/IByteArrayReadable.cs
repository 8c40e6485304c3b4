/*
 * COM interface for objects that load their content from a byte array.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("21A33C5A-E802-463c-B3AA-13F06B688002")]
	public interface IByteArrayReadable
	{
		void LoadFromByteArray(byte[] data);
	}
}
