/*
 * COM interface for one licensed feature, exposing its name, its limitations and whether its usage
 * is gathered.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("6003F21E-D99C-493a-B1B1-0790B188A83A")]
	public interface IFeature
	{
		string Name { get; }

		ILimitations Limitations { get; }

		bool IsGatherUsage { get; }

		/// <summary>
		/// Marked obsolete, so any code compiled against it gets a warning pointing to
		/// IsGatherUsage.
		/// </summary>
		[Obsolete("Please use IsGatherUsage instead")]
		bool IsUpdateUseCounter { get; }
	}
}
