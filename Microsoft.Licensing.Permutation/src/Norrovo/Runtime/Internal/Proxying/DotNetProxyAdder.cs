/*
 * Routes every request to add proxy credentials through one static ProxyCredentialsAdder, which
 * hands it to a DotNetProxyAdder. On each call that adder reads a boolean global setting. When the
 * setting is on, it shows a warning and leaves the proxy untouched; otherwise it calls
 * ProxyHelpers to add credentials.
 */
using Norrovo.Runtime.Core.Settings;
using Norrovo.Runtime.Core.Warnings;
using System.Web.Services.Protocols;

namespace Norrovo.Runtime.Internal.Proxying
{
    /// <summary>
    ///     Single point through which web service proxies get default proxy credentials added.
    /// </summary>
    internal class ProxyCredentialsAdder
    {
        /// <summary>
        /// Built once by the static initializer; the private constructor means Instance is the only
        /// way to reach it.
        /// </summary>
        private static ProxyCredentialsAdder instance = new ProxyCredentialsAdder(new DotNetProxyAdder(new DefaultSrtWarner()));
        private readonly IDotNetProxyAdder _adder;

        public static ProxyCredentialsAdder Instance
        {
            get { return instance; }
        }

        private ProxyCredentialsAdder(IDotNetProxyAdder adder)
        {
            _adder = adder;
        }

        internal void AddProxyCredentialsIfRequired(SoapHttpClientProtocol p_bindingProxy)
        {
            _adder.AddProxyCredentialsIfRequired(p_bindingProxy);
        }

        /// <summary>
        ///     Wraps underlying <see cref="ProxyHelpers" /> code and mitigates against undesired lazy global is-done-once caching
        ///     of proxy use state.
        /// </summary>
        internal class DotNetProxyAdder : IDotNetProxyAdder
        {
            private readonly ISrtWarning _warner;

            public DotNetProxyAdder(ISrtWarning warner)
            {
                _warner = warner;
            }

            public void AddProxyCredentialsIfRequired(SoapHttpClientProtocol p_bindingProxy)
            {
                // The setting is read on every call rather than cached, so each proxy gets the
                // current value.
                if (GlobalSettingsManager.Instance.ReadBooleanSetting(AppSettingsSettings.InhibitAddProxyCredentialsIfRequired))
                {
                    // Only the warning is shown in this branch; the proxy is left as it came in.
                    _warner.Show("Software Potential: Inhibiting potential addition of default credentials for web proxy due to appSetting: " + AppSettingsSettings.InhibitAddProxyCredentialsIfRequired);
                }
                else
                {
                    ProxyHelpers.AddProxyCredentialsIfRequired(p_bindingProxy);
                }
            }
        }

        public interface IDotNetProxyAdder
        {
            void AddProxyCredentialsIfRequired(SoapHttpClientProtocol p_bindingProxy);
        }
    }
}
