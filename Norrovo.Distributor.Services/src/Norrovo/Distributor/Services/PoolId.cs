namespace Norrovo.Distributor.Services
{
    /// <summary>
    /// The server's own name of a pool; maps to and from the contract's PoolId.
    /// </summary>
    internal class PoolId
    {
        public string Name { get; set; }
    }
}
