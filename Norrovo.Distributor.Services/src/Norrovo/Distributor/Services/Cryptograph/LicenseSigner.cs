namespace Norrovo.Distributor.Services.Cryptograph
{
    /// <summary>
    /// Signs the licenses the allocation service hands out; only its protected bodies use it.
    /// </summary>
    internal class LicenseSigner
    {
    }
}
