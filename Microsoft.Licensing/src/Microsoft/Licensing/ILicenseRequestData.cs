/*
 * Read side of a license request: activation key, device label, target license stores (all of
 * them, one by id, or those of a type), custom and precondition tags, the client clock, feature
 * usage counters, and a text form for manual activation.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("9E79B0AD-19F6-46d5-9D7F-9C1BC47E2AA3")]
	public interface ILicenseRequestData
	{
		string ActivationKey { get; }

		string DeviceLabel { get; }

		ILicenseStore[] LicenseStores { get; }

		ILicenseStore GetLicenseStore(string storeId);

		ILicenseStore[] GetLicenseStores(LicenseStoreType storeType);

		ICustomTagCollection CustomTags { get; }

		DateTime ClientDateTime { get; }

		ICustomTagCollection PreconditionTags { get; }

		IFeatureUsageData[] GetUsageCounters();

		string FormatAsManualActivationRequest();
	}
}
