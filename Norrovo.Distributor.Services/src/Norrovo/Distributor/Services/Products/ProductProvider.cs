namespace Norrovo.Distributor.Services.Products
{
    /// <summary>
    /// Bound in ServiceModule; nothing in the server asks for these yet.
    /// </summary>
    internal abstract class ProductDataMapper
    {
    }

    internal class ProductMapper : ProductDataMapper
    {
    }

    internal interface IProductProvider
    {
    }

    internal class ProductProvider : IProductProvider
    {
    }
}
