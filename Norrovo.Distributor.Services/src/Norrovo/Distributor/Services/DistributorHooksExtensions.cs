/*
 * Extension methods on DistributorHooks that read the embedded "Microsoft.Licensing._HD.resources"
 * resource from the assembly defining the hooks object's runtime type, and expose parts of it.
 * GetHooksText and GetHooksKeyMaterial each call LoadHooksResources, so every call reloads and
 * re-parses the resource; nothing is cached.
 */
using System.Reflection;
using Norrovo.Distributor.Internal;
using Microsoft.Licensing.Permutation_6e3db;
using Microsoft.Licensing.Utils;
namespace Norrovo.Distributor.Services
{
    static class DistributorHooksExtensions
    {
        internal static string GetHooksText(this DistributorHooks hooks) { return hooks.LoadHooksResources().ctt; }
        internal static QS2020_6e3db LoadHooksResources(this DistributorHooks hooks)
        {
            Assembly hooksAssembly = hooks.GetType().Assembly;
            byte[] resxData = ResourcesUtil.GetResource(hooksAssembly, "Microsoft.Licensing._HD.resources", true);
            QS2020_6e3db resx = new QS2020_6e3db();
            resx.aep(resxData);
            return resx;
        }
        internal static QD2020_6e3db GetHooksKeyMaterial(this DistributorHooks hooks) { return new QG2020_6e3db(hooks.LoadHooksResources().cty).uog; }
    }
}
