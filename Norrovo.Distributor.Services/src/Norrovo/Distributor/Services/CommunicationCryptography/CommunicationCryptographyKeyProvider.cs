using Norrovo.Distributor.Services.Products;

namespace Norrovo.Distributor.Services.CommunicationCryptography
{
    /// <summary>
    /// Bound in ServiceModule; nothing in the server asks for it yet.
    /// </summary>
    internal interface ICommunicationCryptographyKeyProvider
    {
    }

    internal class CommunicationCryptographyKeyProvider : ICommunicationCryptographyKeyProvider
    {
    }

    /// <summary>
    /// Made for one product: ServiceModule hands it the productId its requester was given.
    /// </summary>
    internal class SymmetricCryptographyProvider
    {
        private readonly ProductId _productId;

        public SymmetricCryptographyProvider(ProductId productId)
        {
            _productId = productId;
        }
    }
}
