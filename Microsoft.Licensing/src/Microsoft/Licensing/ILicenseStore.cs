/*
 * A license store described by its type, state and id, listing the licenses installed in it.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("8A36FC1A-906E-4554-98CC-27C6C0CEB4C0")]
	public interface ILicenseStore
	{
		LicenseStoreType StoreType { get; }

		LicenseStoreState State { get; }

		string StoreId { get; }

		ILicenseCollection InstalledLicenses { get; }
	}
}
