/*
 * COM-visible, byte-sized enumeration of activation key formats, of which V1 is the only member.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	public enum ActivationKeyFormat : byte
	{
		V1
	}
}
