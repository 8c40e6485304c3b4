/*
 * COM-visible list of the stages an activation client reports through its Status property.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	public enum ActivateStatus
	{
		CreatingRequest,
		ObtainingLicense,
		InstallingLicense,
		FailAndRetry,
		Done
	}
}
