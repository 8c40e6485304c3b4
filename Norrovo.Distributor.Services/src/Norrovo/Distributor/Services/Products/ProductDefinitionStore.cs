namespace Norrovo.Distributor.Services.Products
{
    /// <summary>
    /// The product definitions the health check reads in its protected body.
    /// </summary>
    internal class ProductDefinitionStore
    {
    }
}
