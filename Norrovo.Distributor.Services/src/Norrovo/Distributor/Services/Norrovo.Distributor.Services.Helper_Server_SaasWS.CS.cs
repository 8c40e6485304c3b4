/*
 * Holds a public chunks field next to a Chunks getter. The getter does not read that field; it
 * returns what SLMRuntime.ExecuteMethod yields for this instance, cast to a jagged byte array.
 */
using System.ServiceModel;
using System.ServiceModel.Activation;
using Norrovo.Distributor.Contracts.Server;

namespace Norrovo.Distributor.Services{
internal class SaasData
{
    public byte[][] chunks;

    public byte[][] Chunks
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get
		{
			object[] __o = new object[0];
			return (byte[][])global::Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "b0e798e242894cd29b63d53a77ecabb6", "", __o, null, null);
		}
	}
}
}
