/*
 * Identity and state of a license session: session id, vendor, product and version, owning
 * process, user and machine, open time, the feature locks it holds, and the lock count for a given
 * feature name.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("916EBF65-1D9E-4cab-9807-BBE08C4238E1")]
	public interface ILicenseSessionData
	{
		string SessionId { get; }

		string VendorName { get; }

		string ProductName { get; }

		string ProductVersion { get; }

		int ProcessId { get; }

		string ProcessName { get; }

		string UserName { get; }

		string MachineName { get; }

		DateTime OpenTime { get; }

		IFeatureLockData[] LockedFeatures { get; }

		uint GetFeatureLockCount(string featureName);
	}
}
