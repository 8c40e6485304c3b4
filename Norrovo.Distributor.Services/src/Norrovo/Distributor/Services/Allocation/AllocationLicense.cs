/*
 * Pairs a license feature with the allocation limitations that apply to it. The constructor sets
 * nothing itself: it hands both arguments, in order, to SLMRuntime.ExecuteMethod, so any
 * assignment of the two properties happens there.
 */
using Norrovo.Distributor.Services.Core.License;

namespace Norrovo.Distributor.Services.Allocation
{
    internal sealed class AllocationLicense
    {
        public FeatureResource Feature { get; private set; }

        public AllocationLimitations Limitations { get; private set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AllocationLicense(string featureName, AllocationLimitations limitations)
        {
            object[] arguments = new object[2] { featureName, limitations };
            Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "4c82d45113394efcac99093a0e41ad01", "", arguments, null, null);
        }
    }
}
