/*
 * COM collection of per-feature runtime data that can be read by position or by feature name, with
 * Contains testing by name rather than by object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("086D49CD-B425-45ec-AEDE-0703BB785D9A")]
	public interface IFeatureRuntimeDataCollection : ICollection<IFeatureRuntimeData>, IEnumerable<IFeatureRuntimeData>, System.Collections.IEnumerable
	{
		IFeatureRuntimeData this[int index] { get; }

		IFeatureRuntimeData this[string name] { get; }

		bool Contains(string name);
	}
}
