/*
 * Produces byte blobs for renewing validation contexts. It can build a full renewal from
 * authorized features and a machine context, a reduced context bounded by two expiry dates, or a
 * minimal context from a request header. Each public method passes its arguments as an object
 * array to SLMRuntime.ExecuteMethod under its own identifier and casts the returned object to
 * byte[].
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.Licensing;
using Norrovo.Distributor.Core.Extensions;
using Norrovo.Distributor.Core.Licensing;
using Norrovo.Distributor.Services.Licensing;

namespace Norrovo.Distributor.Services.POC
{
	internal class ContextRenewalDataFactory
	{
		/// <summary>
		/// Three product strings supplied at construction and held for the instance's lifetime.
		/// </summary>
		private readonly Tuple<string, string, string> _products;

		public ContextRenewalDataFactory(Tuple<string, string, string> products)
		{
			_products = products;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] ForRenewal(Tuple<string, bool>[] authorizedFeaturesAvailable, MachineContext machineContext, ValidationContext context)
		{
			return (byte[])SLMRuntime.ExecuteMethod(this, "5b48ce5a1d4246f1bf9969226c1120ec", "", new object[] { authorizedFeaturesAvailable, machineContext, context }, null, null);
		}

		/// <summary>
		/// Both DateTime arguments are passed to the runtime call unchanged; this method does no
		/// clamping or ordering check on them.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] ForSmallerSecureContext(Tuple<string, bool>[] authorizedProductsAvailable, DateTime renewalExpirationDate, DateTime clockTimeIntervalExpirationDate, ValidationContext context)
		{
			return (byte[])SLMRuntime.ExecuteMethod(this, "7fd5b64137ad45b8a5e82019b703b9cc", "", new object[] { authorizedProductsAvailable, renewalExpirationDate, clockTimeIntervalExpirationDate, context }, null, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] CreateMinimumContextBlob(IDictionary<string, byte[]> header)
		{
			return (byte[])SLMRuntime.ExecuteMethod(this, "b6589a6ed261420a9663d6d63b5a4b74", "", new object[] { header }, null, null);
		}
	}
}
