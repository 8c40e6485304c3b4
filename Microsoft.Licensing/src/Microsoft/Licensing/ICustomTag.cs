/*
 * COM interface for a single custom tag, exposed as a read-only name and value pair.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("DD16CE15-B17C-4a0d-8DB2-DDA643BCD1FD")]
	public interface ICustomTag
	{
		string Name { get; }

		string Value { get; }
	}
}
