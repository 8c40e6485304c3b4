/*
 * COM collection of features that can be read by position or by feature name, with Contains
 * testing for a feature by name rather than by object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("E61A842D-CE5B-4095-9735-EA413A228EA7")]
	public interface IFeatureCollection : ICollection<IFeature>, IEnumerable<IFeature>, System.Collections.IEnumerable
	{
		IFeature this[int index] { get; }

		IFeature this[string name] { get; }

		bool Contains(string name);
	}
}
