/*
 * Declares the read-only vendor display name and named-user instruction text shown by the web
 * pages.
 */
namespace Norrovo.Distributor.Web.Domain
{
	interface IVendorServices
	{
		string VendorName { get; }
		string NamedUserInstructions { get; }
	}
}
