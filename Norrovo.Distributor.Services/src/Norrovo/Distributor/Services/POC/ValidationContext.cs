/*
 * A validation context with a version number and a field dictionary; instances come from the
 * static Deserialize, which sends the UInt24 format version and raw fields to SLMRuntime with no
 * instance.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.Licensing;
using Norrovo.Core.Licensing;

namespace Norrovo.Distributor.Services.POC
{
	internal class ValidationContext
	{
		public int ContextVersion
		{
			get;
			private set;
		}
		public IDictionary<string, byte[]> ContextBlob
		{
			get;
			private set;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ValidationContext Deserialize(UInt24 formatVersion, IDictionary<string, byte[]> fields)
		{
			return (ValidationContext)SLMRuntime.ExecuteMethod(null, "35b53bbcca854e3b86c51bcb8a3257d1", "", new object[] { formatVersion, fields }, null, null);
		}
	}
}
