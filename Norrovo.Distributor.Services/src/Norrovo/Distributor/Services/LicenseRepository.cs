namespace Norrovo.Distributor.Services
{
    /// <summary>
    /// Where installed licenses are kept; read and written by the protected bodies of
    /// ActivationService only.
    /// </summary>
    internal interface ILicenseRepository
    {
    }

    internal class LicenseRepository : ILicenseRepository
    {
    }

    /// <summary>
    /// Talks to the activation server for ActivationService; used by its protected bodies only.
    /// </summary>
    internal class ActivationClient
    {
    }
}
