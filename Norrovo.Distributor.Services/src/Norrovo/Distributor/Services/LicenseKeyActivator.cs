/*
 * Holds what an activation needs: a service URI provider, a Wv2020_6e3db server, a log sink and an
 * Xd2020_6e3db key handler. Its one operation, Activate, turns an activation key into an
 * ActivationResult and is what LicenseRenewer calls for each renewal.
 */
using System.Runtime.CompilerServices;
using System.ServiceModel.Web;
using System.Xml.Serialization;
using Norrovo.Distributor.Core.Logging;
using Norrovo.Distributor.Internal;
using Norrovo.Distributor.Server;
using Norrovo.Distributor.Services.Core.License;
using Norrovo.Distributor.Contracts;
using Microsoft.Licensing;
namespace Norrovo.Distributor.Services
{
    class LicenseKeyActivator
    {
        private readonly IServiceUriProvider uriProvider;
        private readonly Wv2020_6e3db server;
        private readonly LogSink log;
        private readonly Xd2020_6e3db keyHandler;
        public LicenseKeyActivator(
            IServiceUriProvider uriProvider,
            Wv2020_6e3db server,
            LogSink log,
            Xd2020_6e3db keyHandler)
        {
            this.keyHandler = keyHandler;
            this.server = server;
            this.log = log;
            this.uriProvider = uriProvider;
        }
        
        /// <summary>
        /// The body runs through SLMRuntime.ExecuteMethod with the key as its only argument; the
        /// object result is cast, so any non-null value of another type throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ActivationResult Activate(string activationKey) {
            return (ActivationResult)SLMRuntime.ExecuteMethod(this, "8ed7859cd72a498b83ce4432621a058f", "", new object[] { activationKey }, null, null);
        }
    }
}
