/*
 * A single-instance WCF service whose DistributorVendor base is given the distributor runtime.
 * FormatVendorName returns the base's VendorName() unchanged.
 */
namespace Norrovo.Distributor.Services
{
    using System;
    using System.ServiceModel;

    using Norrovo.Distributor.Contracts.Server;
    using Norrovo.Distributor.Core.Logging;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    internal class VendorInformation : DistributorVendor, IVendorInformation
    {
        public VendorInformation(DistributorRuntime servicesContext) : base(servicesContext)
        {
        }

        public string FormatVendorName()
        {
            return VendorName();
        }
    }
}
