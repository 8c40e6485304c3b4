/*
 * COM collection of licenses that can be read by position or by id string, with Contains testing
 * by id rather than by object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("A87B5CC4-E2E2-4bac-8C81-19EEE8E14557")]
	public interface ILicenseCollection : ICollection<ILicense>, IEnumerable<ILicense>, System.Collections.IEnumerable
	{
		ILicense this[int index] { get; }

		ILicense this[string id] { get; }

		bool Contains(string id);
	}
}
