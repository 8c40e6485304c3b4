/*
 * Contract for one product license: its product id, optional concurrent-usage and named-user lock
 * limits, three boolean license flags, a sequence of per-feature resource limitations, and
 * conversions into LicenseDetail, ActivationSummary and ActivationResult.
 */
using System.Collections.Generic;
using Microsoft.Licensing;
using Norrovo.Distributor.Core.Framework;
using Norrovo.Distributor.Services.Core.License;
using Norrovo.Distributor.Services.Products;
using Norrovo.Distributor.Internal;
using Norrovo.Distributor.Services.Core.Machine;
using Norrovo.Distributor.Server;
using Norrovo.Distributor.Core.Logging;
using Norrovo.Distributor.Services.Core.BackendConnectivity;
using Norrovo.Distributor.Services.NamedUsers;
using Norrovo.Distributor.Contracts;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Xml.Serialization;
using Ninject;
using Norrovo.Distributor.Core.Framework.Ninject;
using Norrovo.Distributor.Server.Native;
using Norrovo.Distributor.Server.Native.RemoteActivationSupport;
using Norrovo.Distributor.Services.ProductSuite;
using Norrovo.Distributor.Client;
using Norrovo.Distributor.Contracts.Client;
using Norrovo.Distributor.Wcf;
namespace Norrovo.Distributor.Services
{
    interface IProductLicense
    {
        Products.ProductId ProductId { get; }
        /// <summary>
        /// Nullable, so callers must handle a license that states no concurrent-usage value.
        /// </summary>
        int? MaxConcurrentUsage { get; }
        IEnumerable<FeatureResourceLimitations> GenerateFeatureLimitations();
        LicenseDetail ToLicenseDetail();
        ActivationSummary ToActivationSummary();
        ActivationResult ToActivationResult();
        bool IsSeatBased { get; }
        bool RequiresClient { get; }
        bool RequiresNamedUsers { get; }
        /// <summary>
        /// Also nullable; code reading it must cope with an absent lock duration.
        /// </summary>
        int? NamedUserLockDuration { get; }
    }
}
