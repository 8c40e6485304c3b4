/*
 * Returns the version of the assembly that contains this class, read from its assembly name on
 * each access.
 */
using System;

namespace Norrovo.Distributor.Server.Licensing
{
    internal static class AssemblyVersionInfo
    {
        public static Version Version
        {
            get
            {
                return typeof(AssemblyVersionInfo).Assembly.GetName().Version;
            }
        }
    }
}
