using System.Collections.Generic;
using Norrovo.Distributor.Services.Products;

namespace Norrovo.Distributor.Services
{
    /// <summary>
    /// The distributor's licensing runtime, shared by every service (see DistributorRuntime).
    /// </summary>
    internal interface IDistributorRuntime
    {
        IEnumerable<IDistributorLicense> ProductLicenses(ProductId productId);
    }
}
