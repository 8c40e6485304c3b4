/*
 * Names of two embedded resources; HooksResource matches the name DistributorHooksExtensions
 * loads.
 */
namespace Norrovo.Distributor.Services
{
    static class ResourceNames
    {
        internal const string HooksResource = "Microsoft.Licensing._HD.resources";
        internal const string RuntimeResource = "_SLM_RTL.resources";
    }
}
