namespace Norrovo.Distributor.Services
{
	using System.Collections.Generic;
	using System.Linq;

	using Norrovo.Distributor.Contracts;
    using Norrovo.Distributor.TreeWalker;

	internal class Visitor
	{
		private readonly KnownProductBags _productBags;
		private readonly KnownProductSets _productSets;

		public Visitor(KnownProductBags bags, KnownProductSets sets)
		{
			_productBags = bags;
			_productSets = sets;
		}

		/// <summary>
		/// Keys are every product in the bag list, and each value holds one name array per set
		/// entry. ToDictionary throws if the same product id appears twice.
		/// </summary>
		public IDictionary<ProductId, string[][]> PoolFeatures()
		{
			return _productBags.All
				.ToDictionary(kvp => kvp, FeaturesOf);
		}

		private string[][] FeatureSets(ProductId productId) {
			return _productSets[productId].Select(n => n.Names.ToArray()).ToArray();
		}

        private string[][] FeaturesOf(ProductId productId) {
			return FeatureSets(productId);
		}
    }
}
