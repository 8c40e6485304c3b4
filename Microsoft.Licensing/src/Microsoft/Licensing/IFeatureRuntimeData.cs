/*
 * Runtime view of one named feature, with used, available and limit counter sets, and a flag
 * telling whether usage must be gathered.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("1909D31F-69A9-4fe3-B92E-05FFCA58CC7C")]
	public interface IFeatureRuntimeData
	{
		string Name { get; }

		IFeatureRuntimeCounters Used { get; }

		IFeatureRuntimeCounters Available { get; }

		IFeatureRuntimeCounters Limit { get; }

		bool RequiresGatherUsage { get; }
	}
}
