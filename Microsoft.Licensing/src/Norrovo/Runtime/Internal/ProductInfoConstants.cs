/*
 * Two read-only properties that return fixed product name and version strings.
 */
namespace Norrovo.Runtime.Internal
{
	public static class ProductInfoConstants
	{
		public static string UNDEFINED_PRODUCT_NAME
		{
			get
			{
				return "Undefined";
			}
		}

		public static string UNDEFINED_PRODUCT_VERSION
		{
			get
			{
				return "1.0";
			}
		}
	}
}
