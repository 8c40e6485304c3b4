#define TRACE
using System;
using System.Diagnostics; // for use of Trace Class

namespace Microsoft.Licensing
{
    /// <summary>
    /// Guards against retrieving distributed licenses through the deprecated session APIs unless an
    /// appSetting switches the check off.
    /// </summary>
    internal static class NlsApisDeprecation
    {
        public static void CheckForDistributedLicense(bool bLocalOnly)
        {
            // Local-only requests always pass; a distributed request throws unless the check is
            // inhibited.
            if (!bLocalOnly && IsNlsApisDeprecationCheckingEnabled())
            {
                throw new ArgumentException("Retrieval of Distributed licenses should be managed via Distributor");
            }
        }

        internal class ConfigSettingsName    //Define consts: Settings names in appSettings of config files
        {
            internal const string InhibitNlsApisDeprecationCheck = "Norrovo.InhibitNlsApisDeprecationCheck";
        }

        /// <summary>
        /// The check is on by default and is turned off only when the named appSetting reads as
        /// true.
        /// </summary>
        private static bool IsNlsApisDeprecationCheckingEnabled()
        {
            if (Norrovo.Runtime.Core.Settings.GlobalSettingsManager.Instance.ReadBooleanSetting(ConfigSettingsName.InhibitNlsApisDeprecationCheck))
            {
                Trace.WriteLine("NORROVO: Inhibiting NLS Api Deprecation Check due to appSetting: " + ConfigSettingsName.InhibitNlsApisDeprecationCheck);
                return false; // Inhibit NLS DLLs Deprecation check
            }
            // else: do the check
            return true;
        }
    }
}
