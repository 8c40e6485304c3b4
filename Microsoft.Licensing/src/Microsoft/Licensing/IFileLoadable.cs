/*
 * COM interface for objects that load their content from a named file.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("0B924C69-896F-436e-9987-BB5CF2B4177A")]
	public interface IFileLoadable
	{
		void LoadFromFile(string fileName);
	}
}
