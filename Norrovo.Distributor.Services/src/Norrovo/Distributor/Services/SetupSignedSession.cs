/*
 * A single-instance WCF service holding a log and the distributor runtime. Open passes this
 * instance and the given bytes to SLMRuntime.ExecuteMethod and returns the result cast to a byte
 * array.
 */
namespace Norrovo.Distributor.Services {
	using System;
	using System.ServiceModel;

	using Microsoft.Licensing;

	using Norrovo.Distributor.Contracts.Client;
	using Norrovo.Distributor.Core.Logging;
	using Norrovo.Distributor.Internal;

	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	class SetupSignedSession : ISetupSignedSession
	{
		readonly LogSink _log;
		readonly DistributorRuntime _servicesContext;

		public SetupSignedSession(LogSink log, DistributorRuntime servicesContext)
		{
			_servicesContext = servicesContext;
			_log = log;
		}

		public byte[] Open(byte[] @object)
		{
			return (byte[])SLMRuntime.ExecuteMethod(this, "5f5854c6d8424613a39c5b327d297096", "", new object[] { @object }, null, null);
		}
	}
}
