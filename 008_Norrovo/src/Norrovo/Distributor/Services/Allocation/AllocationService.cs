using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.ServiceModel;
using Microsoft.Licensing;
using Norrovo.Distributor.Contracts.Client.Allocation;
using Norrovo.Distributor.Contracts.Client.Allocation.Checkout;
using Norrovo.Distributor.Contracts.Client.Allocation.FeatureLeasing;

namespace Norrovo.Distributor.Services.Allocation
{
    /// <summary>
    /// One shared instance serves every client; the constructor only hands its four dependencies to
    /// the base class.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    internal class BatchAllocationService : AllocationServiceBase, IBatchAllocation, IIdentityProvider
    {
        public BatchAllocationService(IBatchAllocate batchAllocate, IMakeAllocationPoolAvailability availabilityMaker, IMappingEngine mappingEngine, IRequiredMessageContentProvider requiredMessageContentProvider)
            : base(batchAllocate, availabilityMaker, mappingEngine, requiredMessageContentProvider)
        {
        }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    internal class BatchCheckoutService : AllocationServiceBase, IBatchCheckout, IIdentityProvider
    {
        public BatchCheckoutService(IBatchAllocate batchAllocate, IMakeAllocationPoolAvailability availabilityMaker, IMappingEngine mappingEngine, IRequiredMessageContentProvider requiredMessageContentProvider)
            : base(batchAllocate, availabilityMaker, mappingEngine, requiredMessageContentProvider)
        {
        }

        /// <summary>
        /// Not inlined, so this method stays its own frame while the licensing runtime runs its
        /// protected body.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Checkin(IDictionary<string, byte[]> context)
        {
            // The work runs inside the licensing runtime's protected execution; the identifier
            // selects the body to run, and each method here passes a different one.
            SLMRuntime.ExecuteMethod(this, "fd901ae3190746ee8293b5cb55c95296", "", new object[] { context }, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PoolAvailability[] AvailableCheckouts(IDictionary<string, byte[]> context)
        {
            // The runtime returns object; the cast throws InvalidCastException if the result is
            // not a PoolAvailability array, and a null result is returned as null.
            var checkoutPools = SLMRuntime.ExecuteMethod(this, "b4118dd72b3945d89b8033e11654cabb", "", new object[] { context }, null, null);
            return (PoolAvailability[])checkoutPools;
        }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    internal class AcquireFeaturesService : AllocationServiceBase, IAcquireFeatures, IProductInstanceAllocation, IIdentityProvider
    {
        public AcquireFeaturesService(IBatchAllocate batchAllocate, IMakeAllocationPoolAvailability availabilityMaker, IMappingEngine mappingEngine, IRequiredMessageContentProvider requiredMessageContentProvider)
            : base(batchAllocate, availabilityMaker, mappingEngine, requiredMessageContentProvider)
        {
        }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    internal class CheckoutManagementService : AllocationServiceBase, ICheckoutManagement, IProductInstanceAllocation, IIdentityProvider
    {
        public CheckoutManagementService(IBatchAllocate batchAllocate, IMakeAllocationPoolAvailability availabilityMaker, IMappingEngine mappingEngine, IRequiredMessageContentProvider requiredMessageContentProvider)
            : base(batchAllocate, availabilityMaker, mappingEngine, requiredMessageContentProvider)
        {
        }

        /// <summary>
        /// Same as the context overload on BatchCheckoutService, but keyed by a product instance
        /// and run through its own protected body.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Checkin(ProductInstanceId productInstanceId)
        {
            SLMRuntime.ExecuteMethod(this, "ae62973629784ad0a00d9436f2cbac16", "", new object[] { productInstanceId }, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PoolAvailability[] AvailableCheckouts(ProductInstanceId productInstanceId)
        {
            var checkoutPools = SLMRuntime.ExecuteMethod(this, "df0879a96e3a486999bba2474d0574f6", "", new object[] { productInstanceId }, null, null);
            return (PoolAvailability[])checkoutPools;
        }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    internal class FeatureLeaseAllocationService : AllocationServiceBase, IFeatureLeaseAllocation, IProductInstanceAllocation, IIdentityProvider
    {
        public FeatureLeaseAllocationService(IBatchAllocate batchAllocate, IMakeAllocationPoolAvailability availabilityMaker, IMappingEngine mappingEngine, IRequiredMessageContentProvider requiredMessageContentProvider)
            : base(batchAllocate, availabilityMaker, mappingEngine, requiredMessageContentProvider)
        {
        }
    }

    /// <summary>
    /// Also one shared instance, so the summary, identity provider and report passed in are used by
    /// every call.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    internal class UsageSummaryService : UsageSummaryServiceBase, Norrovo.Distributor.Contracts.Server.IUsageSummary
    {
        public UsageSummaryService(UsageSummary usageSummary, IProvideCurrentIdentity identityProvider, Reports.UsageSummaryReport usageSummaryReport)
            : base(usageSummary, identityProvider, usageSummaryReport)
        {
        }
    }
}
