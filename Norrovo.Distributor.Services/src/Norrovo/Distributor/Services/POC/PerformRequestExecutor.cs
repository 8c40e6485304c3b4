/*
 * Answers a licensing request by turning a request header and the machine DataContexts into a
 * response byte array. The PerformRequest overloads can also take a redistribution signature, a
 * filter of features and editions, or a local time offset. The constructor supplies the product
 * triple, the available validation contexts, and the licensing, authentication policy and
 * application services. Feature authorization is computed locally from those contexts, and Min
 * adds a time span to a date without going past DateTime.MaxValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.Licensing;
using Norrovo.Distributor.Core;
using Norrovo.Distributor.Core.Applications;
using Norrovo.Distributor.Core.Enumerables;
using Norrovo.Distributor.Core.License;
using Norrovo.Distributor.Core.Products;
using Norrovo.Distributor.Core.Security;
using Norrovo.Distributor.Services.Applications;
using Norrovo.Distributor.Services.Core.License;
using Norrovo.Distributor.Services.Products;
using Norrovo.Distributor.Services.Security;

namespace Norrovo.Distributor.Services.POC
{
	internal class PerformRequestExecutor
	{
		private readonly Tuple<string, string, string> _products;
		/// <summary>
		/// Read by GetFeatureAuthorization; a feature counts as authorized once any one of these
		/// contexts contains it.
		/// </summary>
		private readonly ValidationContextAvailablity[] _validationContextAvailablity;
		private readonly IProductLicensingManager _productLicensingManger;
		private readonly IDistributorAuthenticationPolicyManager _distributorAuthenticationPolicyManager;
		private readonly ApplicationResolver _applicationResolver;

		public PerformRequestExecutor(Tuple<string, string, string> products, ValidationContextAvailablity[] validationContextAvailablity, IProductLicensingManager productLicensingManger, IDistributorAuthenticationPolicyManager distributorAuthenticationPolicyManager, ApplicationResolver applicationResolver)
		{
			_applicationResolver = applicationResolver;
			_products = products;
			_validationContextAvailablity = validationContextAvailablity;
			_productLicensingManger = productLicensingManger;
			_distributorAuthenticationPolicyManager = distributorAuthenticationPolicyManager;
		}


		/// <summary>
		/// Each overload goes to its own runtime identifier, so the overloads cannot be assumed to
		/// share behaviour beyond their parameter lists.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] PerformRequest(IDictionary<string, byte[]> header, DataContexts dataContexts, string featureRedistributionSignature)
		{
			return (byte[])SLMRuntime.ExecuteMethod(this, "6ab69f904e93464e9efaf43614033d95", "", new object[] { header, dataContexts, featureRedistributionSignature }, null, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] PerformRequest(IDictionary<string, byte[]> header, DataContexts dataContexts)
		{
			return (byte[])SLMRuntime.ExecuteMethod(this, "f053adc699554321874e904909472870", "", new object[] { header, dataContexts }, null, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] PerformRequest(IDictionary<string, byte[]> header, DataContexts dataContexts, string[] featuresAndEditionsFilter)
		{
			return (byte[])SLMRuntime.ExecuteMethod(this, "16a34aa4b4dc411490155973644a12e2", "", new object[] { header, dataContexts, featuresAndEditionsFilter }, null, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] PerformRequest(IDictionary<string, byte[]> header, DataContexts dataContexts, string[] featuresAndEditionsFilter, TimeSpan currentLocalTimeOffset)
		{
			return (byte[])SLMRuntime.ExecuteMethod(this, "caf3f3e14e8b455890ed7c3987781e28", "", new object[] { header, dataContexts, featuresAndEditionsFilter, currentLocalTimeOffset }, null, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Tuple<string, bool>[] GetAuthorizedFeaturesForProduct(IEnumerable<string> featureNames)
		{
			return (Tuple<string, bool>[])SLMRuntime.ExecuteMethod(this, "bf5d165c1eb148e19ff89f4135909532", "", new object[] { featureNames }, null, null);
		}

		/// <summary>
		/// Despite the name, this returns value1 plus value2, clamped so the sum never passes
		/// DateTime.MaxValue; an unclamped addition past that point would throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		private static DateTime Min(DateTime value1, TimeSpan value2)
		{
			// Room left before the largest representable date; for value1 one day before
			// DateTime.MaxValue this is one day.
			var timeLeft = DateTime.MaxValue - value1;

			// With one day of room and thirty days requested, only one day is added and the result
			// is DateTime.MaxValue; with two hours requested, all two hours are added.
			var timeToAdd = value2 > timeLeft ? timeLeft : value2;

			return value1 + timeToAdd;
		}

		private Tuple<string, bool> GetFeatureAuthorization(string featureName)
		{
			// Any stops at the first context that contains the feature resource, so an empty array
			// reports false and a null array makes Any throw ArgumentNullException; a new
			// FeatureResource is created for each call.
			return Tuple.Create(featureName, _validationContextAvailablity.Any((c) => c.Contains(FeatureResource.Create(featureName))));
		}
	}
}
