/*
 * A lock held on a feature that can be checked for validity, released, or disposed.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("2486703D-C549-4ca2-B849-3227EE83E13E")]
	public interface IFeatureLock : IFeatureLockData, IDisposable
	{
		bool IsLockValid { get; }

		void Release();
	}
}
