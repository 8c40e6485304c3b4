using Norrovo.Distributor.Contracts.Client.Allocation;

namespace Norrovo.Distributor.Services.Allocation
{
    /// <summary>
    /// One feature checked out with its limitations; maps onto the client contract of the same name.
    /// </summary>
    internal class CheckoutAllocation
    {
        public FeatureId Feature { get; set; }

        public Core.License.AllocationLimitations Limitations { get; set; }
    }
}
