/*
 * Pairs a feature name with a usage count, the element type returned by GetUsageCounters.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("B1BE640E-94B3-47e3-9031-FC4002DEA9BF")]
	public interface IFeatureUsageData
	{
		string FeatureName { get; }

		uint UsageCount { get; }
	}
}
