namespace Norrovo.Distributor.Services
{
    /// <summary>
    /// A client's context as the server reads it from the signed dictionary a client sends.
    /// </summary>
    internal class ClientContext
    {
        public Norrovo.Distributor.Contracts.ProductId Product { get; set; }
    }
}
