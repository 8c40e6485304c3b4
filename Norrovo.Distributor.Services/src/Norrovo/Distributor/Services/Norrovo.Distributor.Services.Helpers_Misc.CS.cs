/*
 * Describe builds a string for a FeatureEntry. It passes the entry to SLMRuntime.ExecuteMethod as
 * its only argument, with no target instance, and casts the result.
 */
using Microsoft.Licensing;
using ProtoBuf.Meta;

namespace Norrovo.Distributor.Services{
internal static class FeatureEntryExtensions
{
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public static string Describe(this FeatureEntry m)
	{
		object[] __o = new object[]{m};
		return (string)global::Microsoft.Licensing.SLMRuntime.ExecuteMethod(null, "16cf5d47e4d14c01b3d14f12cea196c7", "", __o, null, null);
	}
}
}
