/*
 * COM-visible choice of wizard task: activate online, install a license file, or request one.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	public enum ActivationWizardOperation
	{
		OnlineActivation,
		InstallLicenseFile,
		RequestLicenseFile
	}
}
