/*
 * COM interface for activating with a key and a note, either in one Activate call or as
 * BeginActivate followed by EndActivate, with the status, cancel flag, installed license and any
 * exception readable afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("3C3FDFD1-3C5B-441d-971C-5AF66D1B3CF4")]
	public interface IActivationClient
	{
		ActivateStatus Status { get; }

		ILicense InstalledLicense { get; }

		bool Canceled { get; }

		void BeginActivate(string activationKey, string note);

		void EndActivate();

		void Activate(string activationKey, string note);

		Exception ActivationException { get; }
	}
}
