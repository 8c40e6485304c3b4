/*
 * Plain data holders for product pages: a product's name and version, a captioned list of products
 * to choose from, and a product paired with its licenses and their features. No logic or
 * validation lives here.
 */
using System.Collections.Generic;

namespace Norrovo.Distributor.Web.Models
{
	public class ProductModel
	{
		/// <summary>
		/// DefaultModelBinder binds properties only, so the public fields in these first three
		/// classes are not filled from posted form data.
		/// </summary>
		public string Name;
		public string Version;
	}

	public class ProductSelectorModel
	{
		public string PageCaption;
		public IEnumerable<ProductModel> Products;
	}

	public class ProductLicenseModel
	{
		public ProductModel Product;
		public LicenseDetailModel[] Licenses;
	}

	public class LicenseDetailModel
	{
		public string ActivationKey { get; set; }
		public bool IsEvaluation { get; set; }
		public bool IsVmAllowed { get; set; }
		public bool IsRenewable { get; set; }
		public bool IsDistributor { get; set; }
		public string InternalState { get; set; }
		public int Revision { get; set; }
		public System.DateTime? ActualExpirationDate { get; set; }
		public bool CanBeCheckedOut { get; set; }
		public bool IsSeatBased { get; set; }
		public bool RequiresNamedUsers { get; set; }
		/// <summary>
		/// This and the feature limits below are nullable. Nothing in these models gives null a
		/// meaning; that is left to the code that fills them.
		/// </summary>
		public int? NamedUserLockDuration { get; set; }
		public LicenseFeatureModel[] Features { get; set; }
	}

	public class LicenseFeatureModel
	{
		public string Name { get; set; }
		public int? ConcurrentUsageLimit { get; set; }
		public System.DateTime? ExpireDate { get; set; }
		public int? TotalUsageLimit { get; set; }
		public System.TimeSpan? WorkingTimeLimit { get; set; }
	}
}
