/*
 * Defines the shared appSettings key prefix and the key that turns off adding proxy credentials.
 */
namespace Norrovo.Runtime.Internal
{
    internal class NorrovoSettings
    {
        internal const string Prefix = "Norrovo.";
    }

    internal class AppSettingsSettings
    {
        /// <summary>
        /// The name resolves to "Norrovo.InhibitAddProxyCredentialsIfRequired".
        /// </summary>
        internal const string InhibitAddProxyCredentialsIfRequired = NorrovoSettings.Prefix + "InhibitAddProxyCredentialsIfRequired";
    }
}
