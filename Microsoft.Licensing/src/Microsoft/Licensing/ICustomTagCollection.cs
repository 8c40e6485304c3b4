/*
 * COM collection of custom tags that can be read by position or by tag name, with Contains testing
 * for a tag by name rather than by object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("E19FE6B1-3F93-450d-B195-22CC135000D7")]
	public interface ICustomTagCollection : ICollection<ICustomTag>, IEnumerable<ICustomTag>, System.Collections.IEnumerable
	{
		ICustomTag this[int index] { get; }

		ICustomTag this[string name] { get; }

		bool Contains(string name);
	}
}
