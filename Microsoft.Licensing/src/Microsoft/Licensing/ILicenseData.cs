/*
 * Read-only contents common to every license: vendor, product and package names, license store id
 * and type, issue and start dates, the activation key, and flags for distributor licenses, virtual
 * machines and renewal. It also carries the license level, reminder type, limitations, features,
 * revision number and custom tags.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("87DA23D2-8F01-49ee-9267-8EF57F474BA6")]
	public interface ILicenseData
	{
		string Vendor { get; }

		string ProductName { get; }

		string ProductVersion { get; }

		string PackageName { get; }

		string LicenseStoreId { get; }

		DateTime IssueDate { get; }

		DateTime StartDate { get; }

		bool IsDistributor { get; }

		string ActivationKey { get; }

		bool VirtualMachinesAllowed { get; }

		bool IsRenewable { get; }

		LicenseLevel LicenseLevel { get; }

		EvaluationReminderType EvaluationReminderType { get; }

		LicenseStoreType LicenseStoreType { get; }

		ILimitations Limitations { get; }

		IFeatureCollection Features { get; }

		int LicenseRevision { get; }

		ICustomTagCollection CustomTags { get; }
	}
}
