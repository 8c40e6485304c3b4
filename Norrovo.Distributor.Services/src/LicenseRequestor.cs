/*
 * Holds the URL selector, license client, log and license manager that a license request works
 * with. RequestLicense hands the activation key and this instance to SLMRuntime.ExecuteMethod and
 * casts the result to ActivationResult. LicenseRenewer calls it once per eligible license and
 * reads Outcome from the result.
 */
using System.Runtime.CompilerServices;
using Microsoft.Licensing;
using Norrovo.Distributor.Core.Logging;
using Norrovo.Distributor.Services.Core.License;

internal class LicenseRequestor
{
    private readonly IActivationUrlSelector activationUrlSelector;

    private readonly PE2052_6e3db licenseClient;

    private readonly LogSink log;

    private readonly Vz2052_6e3db licenseManager;

    public LicenseRequestor(
        IActivationUrlSelector activationUrlSelector,
        PE2052_6e3db licenseClient,
        LogSink log,
        Vz2052_6e3db licenseManager)
    {
        this.licenseManager = licenseManager;
        this.licenseClient = licenseClient;
        this.log = log;
        this.activationUrlSelector = activationUrlSelector;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ActivationResult RequestLicense(string activationKey)
    {
        // A null result would make LicenseRenewer's read of result.Outcome throw, and its
        // per-license catch then logs the failure.
        return (ActivationResult) SLMRuntime.ExecuteMethod(this, 
            "aa0972f064704b95b0d9a98deda7ed69", 
            "", 
            new object[] {activationKey}, 
            null,
                null);
    }
}
