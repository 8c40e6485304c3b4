/*
 * Yields the licenses held for a product; the sequence may hold several entries.
 */
using System.Collections.Generic;
using Norrovo.Distributor.Services.Products;

internal interface IProductLicenseProvider
{
	IEnumerable<IProductLicense> GetLicenses(ProductId productId);
}
