using System.Collections.Generic;

namespace Norrovo.Distributor.Services
{
    /// <summary>
    /// Every license of the distributor's vendor, whatever its product.
    /// </summary>
    internal interface IProductStore
    {
        IEnumerable<IDistributorLicense> FindLicenses();
    }

    /// <summary>
    /// The license store LicenseRenewer works on; used by its protected body only.
    /// </summary>
    internal interface IProductLicenseStore
    {
    }

    /// <summary>
    /// Activates license keys for LicenseRenewer; used by its protected body only.
    /// </summary>
    internal interface IProductActivator
    {
    }
}
