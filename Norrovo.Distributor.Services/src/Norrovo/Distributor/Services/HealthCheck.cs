/*
 * Reports with a single boolean whether the distributor is healthy, and keeps a private
 * per-product check beside it. Both checks go through SLMRuntime.ExecuteMethod on this instance.
 * The object holds the product registry, definition store, named-user repository factory and
 * named-user settings set at construction.
 */
using Microsoft.Licensing;
using Norrovo.Distributor.Contracts.Server;
using Norrovo.Distributor.Services.Products;
namespace Norrovo.Distributor.Services
{
	internal class HealthCheck
	{
		private readonly ProductRegistry products;
		
		private readonly ProductDefinitionStore definitions;
		
		private readonly INamedUserRepositoryFactory storageProvider;
		
		private readonly NamedUsers.NamedUserSettings namedUserSettings;
		
		/// <summary>
		/// The constructor is protected, so instances come only from this class or a subclass.
		/// </summary>
		protected HealthCheck(ProductRegistry catalog, ProductDefinitionStore definitionStore, INamedUserRepositoryFactory provider, NamedUsers.NamedUserSettings settings)
		{
			namedUserSettings = settings;
			storageProvider = provider;
			products = catalog;
			definitions = definitionStore;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsHealthy()
		{
			object[] a = new object[0];
			// The call passes an empty argument array, and unboxing to bool throws if the result
			// is null.
			return (bool)(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "9518c35b1b2f4de8a48ccb17a49baaa5", "", a, (System.Type[])null, (System.Type[])null);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool IsProductHealthy(Norrovo.Distributor.Services.Products.ProductId productId)
		{
			object[] a = new object[1];
			a[0] = productId;
			// The per-product check receives the internal ProductId type, not the contract type.
			return (bool)(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "13b0dde4ffef4513a53ad93d1db2323e", "", a, (System.Type[])null, (System.Type[])null);
		}
	}
}
