using Norrovo.Distributor.Services.Core.License;

namespace Norrovo.Distributor.Services
{
    /// <summary>
    /// A license of the distributor's vendor, as the runtime holds it for one product.
    /// </summary>
    internal interface IDistributorLicense
    {
        Products.ProductId ProductId { get; }

        LicenseDetail ToLicenseDetail();

        ActivationSummary ToSummary();

        ActivationResult ytx();
    }
}
