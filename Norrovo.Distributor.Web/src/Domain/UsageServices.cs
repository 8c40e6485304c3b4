/*
 * Gets a product's usage summary from an IUsageSummary proxy and turns a null reply into an
 * exception, so Summarize never returns null.
 */
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Server;
using Norrovo.Distributor.Core.ServiceResolver;


namespace Norrovo.Distributor.Web.Domain
{
	public class UsageServices : IUsageServices
	{
		readonly ProxyFactory _proxyFactory;

		public UsageServices(ProxyFactory proxyFactory)
		{
			_proxyFactory = proxyFactory;
		}

		public virtual UsageSummary Summarize(ProductId id)
		{
			using (var wrapper = _proxyFactory.CreateProxyFor<IUsageSummary>())
			{
				var summaryResult = wrapper.Execute(proxy => proxy.Summarize(id));
				// Throws a plain Exception with a fixed identifier message; the using block still
				// disposes the wrapper.
				if(summaryResult == null)
					throw new System.Exception("6b9f86a3-cb8e-4e51-8b84-900e35d124ae");

				return summaryResult;
			}
		}
	}
}
