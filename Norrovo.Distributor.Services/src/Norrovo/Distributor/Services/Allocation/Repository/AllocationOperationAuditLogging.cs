/*
 * Reports whether usage logging is switched on by an app setting; a missing key means off, and a
 * value bool.Parse rejects throws FormatException.
 */
using System.Configuration;

namespace Norrovo.Distributor.Services.Allocation.Repository
{
    static class AllocationOperationAuditLogging
    {
        internal static bool IsEnabled
        {
            get
            {
                const string key = "Norrovo.Distributor.Service.EnableUsageLogging";
                var boolValue = ConfigurationManager.AppSettings[key];
                return boolValue != null && bool.Parse(boolValue);
            }
        }
    }
}
