/*
 * Contract for license handling: checking and activating keys, listing activations and installed
 * licenses per product, building manual activation requests and installing raw license bytes.
 */
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Server;

namespace Norrovo.Distributor.Web.Domain
{
    public interface ILicenseServices
    {
        bool IsValidActivationKey(string activationKey);

        ActivationResult ActivateKey(string key);

        LicenseDetail[] Installed(ProductId productId);

        ActivationSummary[] List();
        string CreateManualActivationRequest(string key);
        ActivationResult InstallLicense(byte[] license);
    }
}
