using System.Collections.Generic;
using Norrovo.Distributor.Services.Products;

namespace Norrovo.Distributor.Services
{
    /// <summary>
    /// The distributor's license blobs for a product, as clients fetch them.
    /// </summary>
    internal interface ILicenseBlobSource
    {
        IEnumerable<byte[]> FetchLicenses(ProductId productId);
    }

    /// <summary>
    /// Marks a service that protected applications call, as opposed to the admin site.
    /// </summary>
    internal interface IClientEndpoint
    {
    }

    /// <summary>
    /// Marks a service that allocates for a product instance (ProductInstanceId) rather than a
    /// client context.
    /// </summary>
    internal interface IProductInstanceAllocation
    {
    }
}
