/*
 * Counter set for a feature: total usage count, lock count and accumulated work time.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("BFB9071C-01CE-451d-9B79-41291CD3E3D2")]
	public interface IFeatureRuntimeCounters
	{
		uint TotalUsageCount { get; }

		uint LockCount { get; }

		TimeSpan WorkTime { get; }
	}
}
