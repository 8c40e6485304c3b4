/*
 * Builds an activation web-service client pointed at a given address. Unless a boolean setting
 * says otherwise, it lets ProxyHelpers add default proxy credentials to the client. Each choice is
 * logged along with the setting key, so operators can see how to change it.
 */
using System;
using System.ServiceModel;
using Microsoft.Licensing.ActivationWS;
using Norrovo.Distributor.Core.Logging;
using Norrovo.Distributor.Core.Settings;
using Norrovo.Runtime.Internal.Proxying;

namespace Norrovo.Distributor.Services.LicensingActivation {
    class ActivationProxyFactory {
        private readonly LogSink _logSink;
        private readonly SettingsReader _settingsReader;

        public ActivationProxyFactory(LogSink logSink, SettingsReader settingsReader) {
            _settingsReader = settingsReader;
            _logSink = logSink;
        }

        public BasicHttpBinding_IActivationWS CreateActivationService(Uri activationServiceUri) {
            var serviceUri = activationServiceUri.ToString();
            var activationService = new BasicHttpBinding_IActivationWS {
                Url = serviceUri
            };

            const string settingKey = "Norrovo.Distributor.Activation.InhibitProxyCredentials";
            // When this setting reads true, credentials are skipped and a warning carrying the
            // settings reader's explanation text is logged. Otherwise an info message is logged
            // and ProxyHelpers adds credentials where applicable.
            var inhibitCredentials = _settingsReader.ReadBooleanSetting(settingKey);
            if (inhibitCredentials){
                _logSink.Warn(_settingsReader.FormatExplanationMessage(string.Format("Inhibiting potential addition of default credentials for {0} web proxy due to setting: \"{1}\".", serviceUri, settingKey)));
            }else {
                _logSink.Info(string.Format("Adding proxy credentials where applicable for {0}; Can be inhibited via setting: \"{1}\".", serviceUri, settingKey));    
                ProxyHelpers.AddProxyCredentialsIfRequired(activationService);    
            }
            
            return activationService;
        }
    }
}
