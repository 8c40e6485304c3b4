using System;
using System.Net;

namespace Norrovo.Distributor.Services
{
    /// <summary>
    /// The proxy that the system's settings give for the runtime's activation server.
    /// </summary>
    internal class ProxySettingsProvider : IProxySettingsProvider
    {
        private readonly DistributorRuntime _distributor;

        public ProxySettingsProvider(DistributorRuntime distributor)
        {
            _distributor = distributor;
        }

        public Uri GetProxyUri()
        {
            return WebRequest.DefaultWebProxy.GetProxy(_distributor.RuntimeActivationUri);
        }
    }
}
