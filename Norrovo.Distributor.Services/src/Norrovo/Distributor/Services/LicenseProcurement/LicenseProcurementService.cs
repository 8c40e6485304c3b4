namespace Norrovo.Distributor.Services.LicenseProcurement
{
    /// <summary>
    /// Bound in ServiceModule; nothing in the server asks for it yet.
    /// </summary>
    internal interface ILicenseProcurementService
    {
    }

    internal class LicenseProcurementService : ILicenseProcurementService
    {
    }
}
