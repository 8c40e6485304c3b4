/*
 * Gives the distributor deployment one locked gateway to the licensing runtime. The static
 * constructor sets the store customizations for the vendor permutation. Instance members read the
 * vendor name, the activation address and the licenses from the shared _slmRuntime. License
 * queries build on each other: UpgradableLicenses keeps this vendor's installed licenses,
 * LicensesByProductId narrows them by product, the Active variants keep only valid distributor
 * licenses, and ProductIds and LicencedProducts reduce them to distinct product ids.
 * DistributorVendor wraps the runtime to expose a vendor name that is never null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Norrovo.Distributor.Internal;
using Norrovo.Distributor.Server;
using Norrovo.Distributor.Services.Core;
using Norrovo.Distributor.Services.NamedUsers;
using Norrovo.Distributor.Services.Products;
using Norrovo.Runtime.Customizations;
using StoreLocation = Microsoft.Licensing.StoreLocation;
using PersistentStoreSupport = Microsoft.Licensing.PersistentStoreSupport;

namespace Norrovo.Distributor.Services
{
	/// <summary>
	/// Works in conjunction with vendor specific permutations in the distributor
	/// license protocol to provide a single instance for the deployment component
	/// Invariant - As an instance of this will be accessed concurrently by multiple 
	/// threads, all data retrieval/updates must be guarded by construction of a critical section.
	/// </summary>
	internal class DistributorRuntime : IDistributorRuntime, ILicenseBlobSource
	{
		/// <summary>
		/// Runs once, before the type is first used, so the customization handler is attached
		/// before any instance is built; reading PermutationShortCode here also derives and caches
		/// the short code.
		/// </summary>
		static DistributorRuntime()
		{
			ConfigureStoreCustomizations();
		}

		private static void ConfigureStoreCustomizations()
		{
			// Configure the permutation customizations so that they only target the machine store
			GlobalCustomizations.Instance
				.PermutationCustomizationsFor(PermutationShortCode)
				.Customize += (s, e) =>
				{
					// Requiring the persistent store and pinning its location keeps licenses in
					// the machine store, never a per-user store.
					e.Customizations.PersistentStoreSupport = PersistentStoreSupport.Mandatory;
					e.Customizations.StoreLocation = StoreLocation.Registry;

				};
		}

		/// <summary>
		/// Serves as the runtime handle and as the monitor for every lock in this class, so all
		/// guarded calls are serialized on it.
		/// </summary>
		private readonly Microsoft.Licensing.ISLMRuntime _slmRuntime;
		private static string _permutationShortCode = null;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DistributorRuntime()
		{
			// Construction is handed entirely to SLMRuntime.ExecuteMethod, passing this instance
			// and no arguments.
			Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "40262fae360142cea8bd68f3bedcb4de", "", new object[0], null, null);
		}

		public static string PermutationShortCode
		{
			get
			{
				// Derived on the first read and cached in the static field; a null result is not
				// cached, so it would be derived again on the next read.
				return _permutationShortCode ?? (_permutationShortCode = DerivePermutationShortCode());
			}
		}

		private static string DerivePermutationShortCode()
		{
			return Microsoft.Licensing.RedistributableAssemblyNameFormatter.Probing.Permutations
				.DerivePermutationShortCodeFromPermutationsBeside(typeof(DistributorRuntime).Assembly);
		}

		private string VendorName
		{
			get
			{
				// Monitor locks are reentrant, so reading this from inside
				// ProductIdSingleOrDefault's lock does not block.
				lock (_slmRuntime)
				{
					return _slmRuntime.VendorName;
				}
			}
		}

		public string VendorNameNotNull
		{
			get
			{
				var vendorName = this.VendorName;
				// A null vendor is treated as a broken deployment and fails with a plain Exception
				// instead of returning null.
				if (vendorName == null)
				{
					throw new Exception(
						"A valid Distributor deployment should always have a vendor-specific permutation");
				}
				return vendorName;
			}
		}

		public Uri RuntimeActivationUri
		{
			get
			{
				lock (_slmRuntime)
				{
					// UriKind.Absolute makes the constructor throw UriFormatException if the
					// service returns a relative or malformed address.
					return new Uri(_slmRuntime.Activation.GetActivationServiceUrl(), UriKind.Absolute);
				}
			}
		}

		public ProductId ProductIdSingleOrDefault(Predicate<ProductId> productIdPredicate)
		{
			lock (_slmRuntime)
			{
				// SingleOrDefault forces the lazy query while the lock is held; with active
				// licenses for A, A and B, a predicate matching only A returns A, one matching
				// nothing returns the default, and one matching both throws
				// InvalidOperationException.
				return ProductIds(productIdPredicate).SingleOrDefault();
			}
		}

		/// <summary>
		/// Pairs each local store with each of its installed licenses, keeps those whose Vendor
		/// equals VendorName (read again for each license) and wraps them as Core.License.License;
		/// the query is lazy and only runs when enumerated.
		/// </summary>
		internal IEnumerable<IDistributorLicense> UpgradableLicenses()
		{
			// This property is never aware of product id's
			return _slmRuntime.LicenseStores.LocalLicenseStores
				.SelectMany(los => los.InstalledLicenses, (los, license) => new { los, license })
				.Where(x => x.license.Vendor == VendorName)
				.Select(x => new Core.License.License(x.license));
		}

		internal IEnumerable<IDistributorLicense> UpgradableLicenses(ProductId productId)
		{
			return LicensesByProductId(productIds => productIds == productId);
		}

		private IEnumerable<IDistributorLicense> LicensesByProductId(Predicate<ProductId> productIdPredicate)
		{
			return
				UpgradableLicenses()
					.Where(l => productIdPredicate(l.ProductId));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		IEnumerable<IDistributorLicense> IDistributorRuntime.ProductLicenses(ProductId productId)
		{
			// Casts whatever SLMRuntime.ExecuteMethod returns for productId to a license sequence;
			// a result of another type throws InvalidCastException.
			return (IEnumerable<IDistributorLicense>)Microsoft.Licensing.SLMRuntime.ExecuteMethod(
				this, "1f8751087abe4b349f27c507fdaec3ee", "", new object[] { productId }, null, null);
		}

		/// <summary>
		/// The product filter runs before the validity check, so IsActive is only called on
		/// licenses of matching products.
		/// </summary>
		private IEnumerable<IDistributorLicense> ActiveLicensesByProductId(Predicate<ProductId> productIdPredicate)
		{
			return LicensesByProductId(productIdPredicate)
				.Where(IsActive);
		}

		private IEnumerable<IDistributorLicense> ActiveLicenses()
		{
			return UpgradableLicenses().Where(IsActive);
		}

		private static bool IsActive(IDistributorLicense license)
		{
			// The cast holds for items from UpgradableLicenses, which always wraps them as
			// Core.License.License; any other IDistributorLicense would throw
			// InvalidCastException.
			return ((Core.License.License)license).IsValidDistributor();
		}

		private IEnumerable<ProductId> ProductIds(Predicate<ProductId> productIdPredicate)
		{
			return ActiveLicensesByProductId(productIdPredicate)
				.GroupBy(l => l.ProductId)
				.Select(l => l.Key);
		}

		/// <summary>
		/// GroupBy keeps keys in order of first appearance, so active licenses for A, B, A give the
		/// array [A, B].
		/// </summary>
		public ProductId[] LicencedProducts()
		{
			var productIds =
				ActiveLicenses()
					.GroupBy(l => l.ProductId)
					.Select(l => l.Key);

			return productIds.ToArray();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<byte[]> GetDistributorLicenses(ProductId productId)
		{
			return (IEnumerable<byte[]>)Microsoft.Licensing.SLMRuntime.ExecuteMethod(
				this, "3d4b7e65367e4b97ab4561b14dac1d9d", "", new object[] { productId }, null, null);
		}

		IEnumerable<byte[]> ILicenseBlobSource.FetchLicenses(ProductId productId)
		{
			// The blob source contract is served by the same call as GetDistributorLicenses.
			return GetDistributorLicenses(productId);
		}

		private InternalVendorProductVersion CreateVendorProductVersion(ProductId productId)
		{
			// Combines the runtime's vendor name with the product id's name and version.
			var vendor = _slmRuntime.VendorName;
			var productVersion = new InternalProductVersion(productId.Name, productId.Version);
			return new InternalVendorProductVersion(vendor, productVersion);
		}

		/// <summary>
		/// Runs func with the distributor hooks while _slmRuntime is locked, so func sees the hooks
		/// inside the critical section.
		/// </summary>
		public R ExecuteDraftHooksOp<R>(Func<DistributorHooks, R> func)
		{
			return ExecuteInvariantSlmRuntimeOp(
				slm => func(GetDistributorHooks(slm)));
		}

		private static DistributorHooks GetDistributorHooks(
			Microsoft.Licensing.ISLMRuntime slm)
		{
			// The cast throws InvalidCastException if the runtime's customizations are not
			// DistributorCustomizations.
			var customizations = (DistributorCustomizations)slm.Customizations;
			return customizations.DistributorHooks;
		}

		private void ExecuteInvariantSlmRuntimeOp(
			Action<Microsoft.Licensing.ISLMRuntime> action)
		{
			// Goes through the generic overload via ToFunc, so both forms share one locked path.
			ExecuteInvariantSlmRuntimeOp(action.ToFunc());
		}

		private T ExecuteInvariantSlmRuntimeOp<T>(
			Func<Microsoft.Licensing.ISLMRuntime, T> func)
		{
			lock (_slmRuntime)
			{
				return func(_slmRuntime);
			}
		}

		internal string MachineStoreId()
		{
			return _slmRuntime.LicenseStores.MachineStore.StoreId;
		}

		private void ExecuteInvariantLocalStoreOp(Action<Store> action)
		{
			ExecuteInvariantLocalStoreOp(action.ToFunc());
		}

		private T ExecuteInvariantLocalStoreOp<T>(
			Func<Store, T> func)
		{
			lock (_slmRuntime)
			{
				// A new Store per call, bound to the configured machine account
				// location, used only inside the lock.
				return func(new Store(_slmRuntime.Customizations.StoreLocation));
			}
		}

		/// <summary>
		/// Immutable record pairing a license with two flags that are fixed by the constructor.
		/// </summary>
		internal class LicenseEnumerationResult
		{
			private readonly bool _basicFlag;
			private readonly IDistributorLicense _license;
			private readonly bool _updateFlag;

			public LicenseEnumerationResult(bool basicFlag, IDistributorLicense license, bool updateFlag)
			{
				_updateFlag = updateFlag;
				_basicFlag = basicFlag;
				_license = license;
			}

			public bool Basic
			{
				get { return _basicFlag; }
			}

			public bool Update
			{
				get { return _updateFlag; }
			}

			public IDistributorLicense License
			{
				get { return _license; }
			}
		}
	}
}

namespace Norrovo.Distributor.Services
{
	internal class DistributorVendor
	{
		private readonly DistributorRuntime _distributor;

		public DistributorVendor(DistributorRuntime distributor)
		{
			_distributor = distributor;
		}

		public string VendorName()
		{
			// Throws instead of returning null when the runtime has no vendor name.
			return _distributor.VendorNameNotNull;
		}
	}
}
