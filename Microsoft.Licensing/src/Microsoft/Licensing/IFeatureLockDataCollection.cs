/*
 * COM collection of feature lock details that can be read by position or by name, with Contains
 * testing by name rather than by object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("B1DD37E6-1FA0-4385-9EA2-5CB412F04BB2")]
	public interface IFeatureLockDataCollection : ICollection<IFeatureLockData>, IEnumerable<IFeatureLockData>, System.Collections.IEnumerable
	{
		IFeatureLockData this[int index] { get; }

		IFeatureLockData this[string name] { get; }

		bool Contains(string name);
	}
}
