/*
 * Fetches a product's pool content from an IPoolStatus proxy, opening a wrapper for the single
 * call and disposing it afterwards, and returns the reply without any checks.
 */
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Server;
using Norrovo.Distributor.Core.ServiceResolver;

namespace Norrovo.Distributor.Web.Domain {
	public class PoolServices : IPoolServices {
		readonly ProxyFactory _proxyFactory;

		public PoolServices(ProxyFactory proxyFactory) {
			_proxyFactory = proxyFactory;
		}

		public PoolContent Summary(ProductId productId) {
			using (var wrapper = _proxyFactory.CreateProxyFor<IPoolStatus>()) {
				return wrapper.Execute(proxy => proxy.Summary(productId));
			}
		}
	}
}
