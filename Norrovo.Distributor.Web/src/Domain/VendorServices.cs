/*
 * Supplies the vendor text for the web pages, preferring app settings over the remote service. The
 * vendor name is fetched from IVendorInformation only when no display-name setting exists, and it
 * is then cached in this instance.
 */
using System;
using System.Configuration;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Server;
using Norrovo.Distributor.Core.ServiceResolver;


namespace Norrovo.Distributor.Web.Domain
{
	class VendorServices : IVendorServices
	{
		readonly ProxyFactory _proxyFactory;


		public VendorServices(ProxyFactory proxyFactory)
		{
			_proxyFactory = proxyFactory;
		}

		public string VendorName
		{
			get
			{
				//if appSetting available, then return it's value
				if(!String.IsNullOrEmpty(ConfigurationManager.AppSettings["Norrovo.Distributor.Web.VendorDisplayName"]))
					return ConfigurationManager.AppSettings["Norrovo.Distributor.Web.VendorDisplayName"];

				// Reached only when the display-name setting is null or empty. Because the setting
				// is read on every get, it is checked before the cached name.
				if (_vendorName != null) return _vendorName;

				using (var proxy = _proxyFactory.CreateProxyFor<IVendorInformation>())
				{
					// A null reply leaves the cache empty, so the next get calls the service
					// again.
					_vendorName = proxy.Execute(p => p.FormatVendorName());
				}
				return _vendorName;
			}
		}

		public string NamedUserInstructions
		{
			get
			{
				if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["Norrovo.Distributor.Web.NamedUserInstructions"]))
					return ConfigurationManager.AppSettings["Norrovo.Distributor.Web.NamedUserInstructions"];
					
				// Never null: a missing or empty setting gives an empty string, and no service
				// call is made.
				return string.Empty;
			}
		}

		string _vendorName;
	}
}
