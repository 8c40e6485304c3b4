/*
 * Holds the machine data records together with the time they were captured, and offers operations
 * driven by a request header. These extract the secure machine data, check a machine signature,
 * apply soft licenses found in the header, and produce a DataContexts for a header. Only the
 * constructor and properties are plain code; each of those operations forwards its arguments to
 * SLMRuntime.ExecuteMethod and casts the result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.Licensing;
using Norrovo.Distributor.Core.Extensions;

namespace Norrovo.Distributor.Services.POC
{
	internal class DataContexts
	{
		public DataContexts(IEnumerable<MachineData> data, DateTime timeStamp)
		{
			MachineData = data;
			TimeStamp = timeStamp;
		}

		public IEnumerable<MachineData> MachineData
		{
			get;
			private set;
		}
		public DateTime TimeStamp
		{
			get;
			private set;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal MachineData GetSecureMachineData(IDictionary<string, byte[]> header)
        {
            return (MachineData)SLMRuntime.ExecuteMethod(this, "5556376892364bbfac9563d1780772fd", "", new object[] { header }, null, null);
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsSignatureValid(IDictionary<string, byte[]> header, byte[] machineSignature)
		{
			return (bool)SLMRuntime.ExecuteMethod(this, "3ca03ae4f253466a876a21994f72a746", "", new object[] { header, machineSignature }, null, null);
		}

		/// <summary>
		/// Static, so the runtime call receives null instead of an instance.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static MachineData ApplyValidInHeaderSoftLicenses(MachineData machineData, IDictionary<string, byte[]> header)
		{
			return (MachineData)SLMRuntime.ExecuteMethod((object)null, "c554cbec3ae0494ea061ca14144dad7e", "", new object[] { machineData, header }, null, null);
		}

		/// <summary>
		/// The result is typed as a new DataContexts, which the caller uses in place of this one.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DataContexts With(IDictionary<string, byte[]> header)
		{
			return (DataContexts)SLMRuntime.ExecuteMethod(this, "ba9322094e714f23b83cc45b9b837656", "", new object[] { header }, null, null);
		}
	}
}
