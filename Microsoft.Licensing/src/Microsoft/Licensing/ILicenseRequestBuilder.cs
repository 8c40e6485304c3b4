/*
 * Builder side of a license request: stores (all available ones, a given store, or a type and id
 * pair), custom tags and precondition tags are added, and CreateRequest turns the gathered data
 * into an ILicenseRequest.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("65044522-0B8A-4b7e-8549-C1D93FBB7EE4")]
	public interface ILicenseRequestBuilder : ILicenseRequestData
	{
		void AddAvailableLicenseStores();

		void AddLicenseStore(ILicenseStore store);

		void AddLicenseStore(LicenseStoreType storeType, string storeId);

		void AddCustomTag(string tagName, string tagValue);

		void AddPreconditionTag(string tagName, string tagValue);

		ILicenseRequest CreateRequest();
	}
}
