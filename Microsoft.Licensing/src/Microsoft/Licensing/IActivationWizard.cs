/*
 * COM interface to a disposable activation wizard: the caller may preset the operation, key or
 * file name, jump to a page, show it modally over a parent window, and then read the installed
 * license.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("6F534441-9904-4746-9079-27CC3DCBEB2B")]
	public interface IActivationWizard : IDisposable
	{
		ActivationWizardOperation SelectedOperation { get; set; }

		string LicenseKey { get; set; }

		string LicenseFileName { get; set; }

		void NavigateToPage(ActivationWizardPage page, bool clearPageHistory);

		ILicense InstalledLicense { get; }

		DialogResult ShowDialog(IWin32Window parent);
	}
}
