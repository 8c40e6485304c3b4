/*
 * Exposes the allocation engine through several WCF service classes, each a thin shell that
 * implements its own set of contract interfaces and passes its dependencies unchanged to a shared
 * base class. The five allocation services take the same four collaborators and derive from
 * AllocationServiceBase, so their behavior comes from that base and they differ only in the
 * contracts they publish. UsageSummaryService follows the same pattern over
 * UsageSummaryServiceBase. Every class is marked InstanceContextMode.Single, so WCF routes all
 * calls for a service to one object created once.
 */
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
    /// One instance of this class serves every client, so any state AllocationServiceBase keeps is
    /// shared across all calls rather than kept per session.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    internal class BatchAllocationService : AllocationServiceBase, IBatchAllocation, IIdentityProvider
    {
        /// <summary>
        /// The class has no parameterless constructor, so the host must build it with all four
        /// collaborators supplied; nothing is stored here beyond what the base does.
        /// </summary>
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
    }

    /// <summary>
    /// Besides the leasing contract, this class also implements IProductInstanceAllocation, as do
    /// the checkout management and feature lease services below; the two batch services do not.
    /// </summary>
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
    /// Unlike the allocation services, this one builds on UsageSummaryServiceBase and takes a usage
    /// summary, an identity source and a report instead of the allocation collaborators.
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
