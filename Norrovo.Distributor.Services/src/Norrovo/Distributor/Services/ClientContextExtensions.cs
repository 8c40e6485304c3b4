/*
 * Builds an internal ProductId from a ClientContext's product name and version. Calling it on a
 * null context throws NullReferenceException.
 */
using Norrovo.Distributor.Services.Products;
namespace Norrovo.Distributor.Services
{
	internal static class ClientContextExtensions
	{
		public static Norrovo.Distributor.Services.Products.ProductId ToProductId(this ClientContext context)
		{
			return new Norrovo.Distributor.Services.Products.ProductId(context.Product.Name, context.Product.Version);
		}
	}
}
