/*
 * Forwards named-user queries and changes for a product to an INamedUserRepository proxy, creating
 * and disposing one wrapper per call. All and Available treat a null reply as an error and throw,
 * but an empty array is returned as is. Assign and Unassign are explicit interface members, so
 * callers can reach them only through an INamedUserService reference, while All is public and
 * virtual.
 */
using System;
using System.Linq;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Server;
using Norrovo.Distributor.Core.ServiceResolver;


namespace Norrovo.Distributor.Web.Domain
{
	public class NamedUserService : INamedUserService
	{
		readonly ProxyFactory _proxyFactory;

		public NamedUserService(ProxyFactory proxyFactory)
		{
			_proxyFactory = proxyFactory;
		}

		public virtual NamedUser[] All(ProductId productId)
		{
			using (var wrapper = _proxyFactory.CreateProxyFor<INamedUserRepository>())
			{
				var attributed = wrapper.Execute(proxy => proxy.All(productId));
				// A null reply throws a plain Exception with a fixed identifier message, the same
				// one Available uses. The using block still disposes the wrapper.
				if (attributed == null)
					throw new Exception("a66f1c2E-0dad-4d92-8536-18afc8821a4d");

				return attributed;
			}
		}

		/// <summary>
		/// lockDuration is passed to the repository unchanged; no range check is made here.
		/// </summary>
		void INamedUserService.Assign(ProductId productId, string username, int lockDuration)
		{
			using (var wrapper = _proxyFactory.CreateProxyFor<INamedUserRepository>())
			{
				wrapper.Execute(proxy => proxy.Assign(productId, username, lockDuration));
			}
		}

		void INamedUserService.Unassign(ProductId productId, string username)
		{
			using (var wrapper = _proxyFactory.CreateProxyFor<INamedUserRepository>())
			{
				wrapper.Execute(proxy => proxy.Unassign(productId, username));
			}
		}

		NamedUserAvailablePosition[] INamedUserService.Available(ProductId productId)
		{
			using (var wrapper = _proxyFactory.CreateProxyFor<INamedUserRepository>())
			{
				var result = wrapper.Execute(proxy => proxy.Available(productId));
				if(result == null)
					throw new Exception("a66f1c2E-0dad-4d92-8536-18afc8821a4d");

				return result;
			}
		}
	}
}
