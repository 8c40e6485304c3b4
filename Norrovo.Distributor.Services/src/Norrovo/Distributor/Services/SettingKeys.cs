/*
 * Full setting-key strings for inhibiting proxy credentials during activation and for enabling
 * service usage logging.
 */
namespace Norrovo.Distributor.Services
{
    static class SettingKeys
    {
        internal const string InhibitProxyCredentials = "Norrovo.Distributor.Activation.InhibitProxyCredentials";
        internal const string EnableUsageLogging = "Norrovo.Distributor.Service.EnableUsageLogging";
    }
}
