/*
 * Extension methods on DistributorHooks read the embedded hook-data resource, load it into a
 * ResourceInfo, and expose its activation server string and proxy configuration version. Each call
 * reloads and reparses the resource, because nothing is cached between calls.
 */
using System.Reflection;
using Microsoft.Licensing;
using Microsoft.Licensing.Utils;
using Microsoft.Win32;

namespace Norrovo.Distributor.Services
{
    internal static class Hooks
    {
        internal static string GetUriString(this Norrovo.Distributor.Internal.DistributorHooks dh)
        {
            return dh.GetResources().activationServer;
        }

        internal static ResourceInfo GetResources(this Norrovo.Distributor.Internal.DistributorHooks dh)
        {
            // GetType gives the runtime type, so a subclass declared in another assembly reads
            // that assembly's resource.
            Assembly assembly = dh.GetType().Assembly;
            byte[] resource = ResourcesUtil.GetResource(assembly, "Microsoft.Licensing._HD.resources", true);
            ResourceInfo resourceInfo = new ResourceInfo();
            resourceInfo.Load(resource);
            return resourceInfo;
        }

        internal static VersionInfo GetProxyConfigVersion(this Norrovo.Distributor.Internal.DistributorHooks dh)
        {
            // The proxy configuration info is wrapped in a SoftwareDistributionUpdate only to read
            // its SoftwareVersion.
            return new SoftwareDistributionUpdate(dh.GetResources().proxyConfigInfo).SoftwareVersion;
        }
    }
}
