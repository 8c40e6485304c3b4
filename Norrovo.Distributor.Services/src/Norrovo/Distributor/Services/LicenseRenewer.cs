/*
 * Renews a single license by its activation key. The constructor keeps the activator, license
 * store, proxy settings provider and log sink. Renew hands the key to SLMRuntime.ExecuteMethod
 * under a fixed method identifier and casts the returned object to an activation result.
 * ScheduledLicenseRenewer calls Renew once for each license that is due.
 */
using System.Runtime.CompilerServices;
using Microsoft.Licensing;
using Norrovo.Distributor.Core.Logging;

namespace Norrovo.Distributor.Services
{
    internal class LicenseRenewer
    {
        private readonly IProductActivator _productActivator;
        private readonly IProductLicenseStore _productLicenseStore;
        private readonly IProxySettingsProvider _proxySettingsProvider;
        private readonly LogSink _logSink;

        public LicenseRenewer(IProxySettingsProvider proxySettingsProvider, IProductActivator productActivator, LogSink logSink, IProductLicenseStore productLicenseStore)
        {
            _productLicenseStore = productLicenseStore;
            _productActivator = productActivator;
            _proxySettingsProvider = proxySettingsProvider;
            _logSink = logSink;
        }

        /// <summary>
        /// NoInlining keeps Renew as its own call frame; the single argument array carries only the
        /// activation key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Core.License.ActivationResult Renew(string activationKey)
        {
            return (Core.License.ActivationResult)SLMRuntime.ExecuteMethod(this, "b61a0b942eab431eafaba0a88728770f", "", new object[] { activationKey }, null, null);
        }
    }
}
