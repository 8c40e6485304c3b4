/*
 * Implements ILicenseServices by forwarding each call to a remote contract obtained from the
 * shared ProxyFactory. Each method creates a new wrapper for one contract, runs one call through
 * Execute, and disposes the wrapper when the using block ends, so no wrapper outlives its call.
 * Key checks, activation, manual requests and license installation go through ILicenseActivation.
 * Installed licenses come from ILicenseDetails and the activation list from IActivationSummary.
 * Replies are returned as received, with no null checks.
 */
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Server;
using Norrovo.Distributor.Core.ServiceResolver;


namespace Norrovo.Distributor.Web.Domain
{
	class LicenseServices : ILicenseServices
	{
		readonly ProxyFactory _proxyFactory;


		public LicenseServices(ProxyFactory proxyFactory)
		{
			_proxyFactory = proxyFactory;
		}

		public bool IsValidActivationKey(string activationKey)
		{
			using (var wrapper = _proxyFactory.CreateProxyFor<ILicenseActivation>())
			{
				return wrapper.Execute(proxy => proxy.IsValidActivationKey(activationKey));
			}
		}

		public ActivationResult ActivateKey(string key)
		{
			using(var wrapper = _proxyFactory.CreateProxyFor<ILicenseActivation>())
			{
				return wrapper.Execute(p => p.Activate(key));
			}
		}

		public string CreateManualActivationRequest(string key) {
			using (var wrapper = _proxyFactory.CreateProxyFor<ILicenseActivation>()) {
				return wrapper.Execute(p => p.CreateManualActivationRequest(key));
			}
		}

		/// <summary>
		/// The license bytes are passed on unchanged; nothing here inspects or validates them.
		/// </summary>
		public ActivationResult InstallLicense(byte[] license) {
			using (var wrapper = _proxyFactory.CreateProxyFor<ILicenseActivation>()) {
				return wrapper.Execute(p => p.InstallLicense(license));
			}
		}

		public LicenseDetail[] Installed(ProductId productId) {
			using (var wrapper = _proxyFactory.CreateProxyFor<ILicenseDetails>()) {
				return wrapper.Execute(proxy => proxy.Installed(productId));
			}
		}

		public ActivationSummary[] List()
		{
			using (var wrapper = _proxyFactory.CreateProxyFor<IActivationSummary>())
			{
				return wrapper.Execute(p => p.List());
			}
		}
	}
}
