/*
 * Answers product queries from the product registry and the installed-license store: it lists all
 * products, finds the product matching an example, and lists the licenses installed for a product.
 * It maps between contract and internal ProductId types in both directions.
 */
using System.Linq;
using AutoMapper;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Server;
using Norrovo.Distributor.Services.Products;
using ProductId = Norrovo.Distributor.Contracts.ProductId;
using System.ServiceModel;
namespace Norrovo.Distributor.Services
{
	internal class ProductService
	{
		private readonly ProductRegistry products;
		
		private readonly ProductStore installedLicenses;
		
		public ProductService(ProductRegistry catalog, ProductStore licenseStore)
		{
			installedLicenses = licenseStore;
			products = catalog;
		}
		
		public ProductId[] AllProducts()
		{
			return WcfMappings.ProductMappings.MapToContracts(products.ListAll());
		}
		
		public ProductId Search(ProductId example)
		{
			Norrovo.Distributor.Services.Products.ProductId productId = products.Get(WcfMappings.ProductMappings.MapToProductId(example));
			// A product not found in the registry gives the caller null rather than an exception.
			// Only a found id is mapped back to the contract type.
			if (productId == null)
			{
				return null;
			}
			return WcfMappings.ProductMappings.MapToContract(productId);
		}
		
		public Norrovo.Distributor.Contracts.Server.LicenseDetail[] Installed(ProductId product)
		{
			return WcfMappings.LicenseMappings.MapToServerContract(installedLicenses.Search(WcfMappings.ProductMappings.MapToProductId(product)));
		}
	}
}
