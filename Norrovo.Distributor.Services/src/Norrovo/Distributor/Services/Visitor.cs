/*
 * Lists, for every registered product, its features grouped by pool resource. Each contract
 * product id maps to an array holding one array of names per resource in that product's pool.
 */
namespace Norrovo.Distributor.Services
{
	using System.Collections.Generic;
	using System.Linq;

	using Norrovo.Distributor.Contracts;

	internal class Visitor
	{
		private readonly Products.ProductRegistry _productBags;
		private readonly Products.PoolStore _productSets;

		public Visitor(Products.ProductRegistry bags, Products.PoolStore sets)
		{
			_productBags = bags;
			_productSets = sets;
		}

		public IDictionary<ProductId, string[][]> PoolFeatures()
		{
			// ToDictionary throws if two registered products map to equal contract ids.
			return WcfMappings.ProductMappings.MapToContracts(_productBags.ListAll())
				.ToDictionary(kvp => kvp, FeaturesOf);
		}

		private string[][] FeatureSets(ProductId productId) {
			return _productSets.GetResources(WcfMappings.ProductMappings.MapToProductId(productId)).Select(n => n.Names.ToArray()).ToArray();
		}

        private string[][] FeaturesOf(ProductId productId) {
			return FeatureSets(productId);
		}
    }
}
