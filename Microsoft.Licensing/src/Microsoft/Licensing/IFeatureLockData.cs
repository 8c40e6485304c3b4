/*
 * Read-only details of a feature lock: the feature name, the license key and a count.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("8B051492-CDD1-4b52-B657-5D14584068C7")]
	public interface IFeatureLockData
	{
		string FeatureName { get; }

		string LicenseKey { get; }

		uint Count { get; }
	}
}
