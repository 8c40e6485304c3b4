/*
 * Returns a product's configuration as bytes. The ProductId is converted by mm2020_6e3db.ufj and
 * passed to configurationSource.lvy, and the result is collected into an array for
 * Vn2020_6e3db.ggd.
 */
using System;
using System.Linq;
using Norrovo.Distributor.Contracts.Client.LicenseEnumeration;
using Norrovo.Distributor.Contracts;
using System.ServiceModel;

/// <summary>
/// WCF's Single mode serves every call with one instance, so configurationSource is shared by
/// concurrent requests.
/// </summary>
[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
internal class BatchProductConfigurationService : IBatchProductConfiguration, mp2020_6e3db
{
    private readonly HR2020_6e3db configurationSource;

    public BatchProductConfigurationService(HR2020_6e3db source) {
        configurationSource = source;
    }

    public byte[] FetchProductConfiguration(ProductId productId) {
        var configs = configurationSource.lvy(mm2020_6e3db.ufj(productId)).ToArray();
        return Vn2020_6e3db.ggd(configs);
    }
}
