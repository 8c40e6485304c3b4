/*
 * Declares the license operations the web layer uses: checking and activating a key, building a
 * manual activation request, installing license bytes, and listing installed and activated
 * licenses. It has no access modifier, so it is internal to this assembly.
 */
using System.Collections.Generic;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Server;


namespace Norrovo.Distributor.Web.Domain
{
	interface ILicenseServices
	{
		bool IsValidActivationKey(string activationKey);
		ActivationResult ActivateKey(string key);
		string CreateManualActivationRequest(string key);
		ActivationResult InstallLicense(byte[] license);
		LicenseDetail[] Installed(ProductId productId);
		ActivationSummary[] List();
	}
}
