/*
 * Holds the configuration key names for the proxy-credentials client cutoff and for switching
 * usage logging on.
 */
namespace Norrovo.Distributor.Services
{
    static class AppSettingKeys
    {
        internal const string InhibitProxyCredentialsClientCutoff = "Norrovo.Distributor.Activation.InhibitProxyCredentials";

        internal const string EnableUsageLogging = "Norrovo.Distributor.Service.EnableUsageLogging";
    }
}
