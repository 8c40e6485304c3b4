/*
 * Answers product queries through proxies. Listing every product and searching by name and version
 * use IProductList, and installed licenses come from ILicenseDetails. Each call gets its own
 * wrapper, which is disposed before the method returns.
 */
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Server;
using Norrovo.Distributor.Core.ServiceResolver;

namespace Norrovo.Distributor.Web.Domain {
	public class ProductServices : IProductServices {
		readonly ProxyFactory _proxyFactory;

		public ProductServices(ProxyFactory proxyFactory) {
			_proxyFactory = proxyFactory;
		}

		public ProductId[] ListAllProducts() {
			using (var wrapper = _proxyFactory.CreateProxyFor<IProductList>()) {
				return wrapper.Execute(proxy => proxy.AllProducts());
			}
		}

		public ProductId Search(string productName, string productVersion) {
			// Both parts are required. Search("X", "") or a null name returns null without opening
			// a proxy, so callers must handle a null result.
			if(string.IsNullOrEmpty(productName) || string.IsNullOrEmpty(productVersion))
				return null;

			using(var wrapper = _proxyFactory.CreateProxyFor<IProductList>())
			{
				return wrapper.Execute(proxy => proxy.Search(new ProductId {Name = productName, Version = productVersion} ));
			}
		}

		public LicenseDetail[] Installed(ProductId product) {
			using (var wrapper = _proxyFactory.CreateProxyFor<ILicenseDetails>()) {
				return wrapper.Execute(proxy => proxy.Installed(product));
			}
		}
	}
}
