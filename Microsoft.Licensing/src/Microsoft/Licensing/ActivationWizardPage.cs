/*
 * COM-visible names of the activation wizard pages that NavigateToPage can select.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	public enum ActivationWizardPage
	{
		Welcome,
		LicenseKeyEntry,
		LicenseFileEntry,
		LicenseRequestCreation,
		LicenseRenewalConfirmation
	}
}
