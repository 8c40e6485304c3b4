/*
 * Builds the initial MachineContext from the request header, collected DataContexts, machine
 * record and timestamp. It also takes a feature redistribution signature and a flag for including
 * a machine equivalency constraint, and the construction itself runs through
 * SLMRuntime.ExecuteMethod.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.Licensing;
using Norrovo.Core.Licensing;
using Norrovo.Distributor.Core.Extensions;
using Norrovo.Distributor.Services.Security;

namespace Norrovo.Distributor.Services.POC
{
	internal class MachineContextFactory
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private MachineContext CreateInitial(IDictionary<string, byte[]> header, DataContexts contexts, MachineData machineData, DateTime timeStamp, string appliedFeatureRedistributionSignature, bool includeMachineEquivalencyConstraint)
		{
			return (MachineContext)SLMRuntime.ExecuteMethod(this, "24035414ec6b410b87b22bfd7726beed", "", new object[] { header, contexts, machineData, timeStamp, appliedFeatureRedistributionSignature, includeMachineEquivalencyConstraint }, null, null);
		}
	}
}
