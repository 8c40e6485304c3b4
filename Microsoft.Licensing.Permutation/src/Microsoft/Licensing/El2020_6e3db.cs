using System;
using System.Reflection;

namespace Microsoft.Licensing
{
    /// <summary>
    /// Default version of the License object, taken from the assembly version.
    /// </summary>
    internal static class El2020_6e3db
    {
        // Binary version
        public static System.Version DefaultLicenseVersion
        {
            get
            {
                // Changes with every assembly version, which changes the default version written
                // into new state.
                return typeof(Microsoft.Licensing.El2020_6e3db).Assembly.GetName().Version;
            }
        }
    }
}
