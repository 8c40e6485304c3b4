/*
 * A single-instance WCF service that reports the file version stamped on the assembly containing
 * this class.
 */
namespace Norrovo.Distributor.Services
{
	using System;
	using System.Diagnostics;
	using System.ServiceModel;

	using Norrovo.Distributor.Contracts.Client.Diagnostics;
	using Norrovo.Distributor.Core.Logging;

	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	class ServiceVersion : IServiceVersion
	{
		string IServiceVersion.ServiceVersion()
		{
            // FileVersion is null when the file carries no version resource.
            return FileVersionInfo.GetVersionInfo(typeof(ServiceVersion).Assembly.Location).FileVersion;
		}
    }
}
