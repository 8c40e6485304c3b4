/*
 * Describes one product license: its product, optional concurrency cap and named-user lock
 * duration, and its seat, client and named-user requirements. It also converts into feature
 * limitations, a license detail, an activation summary and an activation result.
 */
using System.Collections.Generic;
using Norrovo.Distributor.Services.Core.License;
using Norrovo.Distributor.Services.Products;

namespace Norrovo.Distributor.Services
{
    internal interface IProductLicense
    {
        ProductId ProductId { get; }
        int? MaxConcurrentUsage { get; }
        IEnumerable<FeatureResourceLimitations> GenerateFeatureLimitations();
        LicenseDetail ToLicenseDetail();
        ActivationSummary ToActivationSummary();
        ActivationResult ToActivationResult();
        bool IsSeatBased { get; }
        bool RequiresClient { get; }
        bool RequiresNamedUsers { get; }
        int? NamedUserLockDuration { get; }
    }
}
