/*
 * Decides, through SLMRuntime, whether an access type can be selected to authenticate a machine
 * from the validation contexts on offer; a static helper turns those contexts into dependency
 * links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.Licensing;
using Norrovo.Distributor.Core.Licensing;

namespace Norrovo.Distributor.Services.POC
{
	internal class AccessTypeResolver
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool TrySelectAccessTypeForAuthentication(MachineContext context, ValidationContextAvailablity[] availableContexts)
		{
			return (bool)SLMRuntime.ExecuteMethod(this, "0b45cc3e487f45ab84315f1b10c15020", "", new object[] { context, availableContexts }, null, null);
		}

		/// <summary>
		/// Each context becomes a tuple of what it depends on, the context it references, and a
		/// nested pair of its connected flag and reference; Select is deferred until the sequence
		/// is enumerated.
		/// </summary>
		private static ValidationContextDataFlow GetDataFlows(IEnumerable<ValidationContextAvailablity> availableContexts)
		{
			return new ValidationContextDataFlow(availableContexts.Select((c) => Tuple.Create(c.DependsOn, c.ReferencedContext, Tuple.Create(c.Connected, c.Reference))));
		}
	}
}
