/*
 * Runs a WCF ServiceHost as a named hosted service. OnStart builds a host through the supplied
 * factory, hooks a log message to its opening and opens it, and OnStop closes that same host.
 */
using System;
using System.ServiceModel;
using Norrovo.Distributor.Core.Logging;
using Norrovo.Distributor.Server.HostedApplications;

namespace Norrovo.Distributor.Services.Hosting {
    class NamedServiceHost : NamedService
    {
        private readonly Func<ServiceHost> _serviceHostProvider;
        private readonly string _name;
        private ServiceHost _serviceHost;

        public NamedServiceHost(string name, Func<ServiceHost> serviceHostProvider)
        {
            _name = name;
            _serviceHostProvider = serviceHostProvider;
        }

        public override string Name {
            get { return _name; }
        }

        protected override void OnStart(LogSink logSink) {
            logSink.Debug("Starting ServiceHost {0}...", Name);
            // The factory is invoked on every start, so a restart gets a new host.
            _serviceHost = _serviceHostProvider.Invoke();

            // Subscribed before Open, so the message is logged once opening completes.
            _serviceHost.Opened += (sender, args) => {
                logSink.Info("ServiceHost {0} is Open", Name);
            };

            _serviceHost.Open();
        }

        protected override void OnStop(LogSink logSink) {
            // Requires a prior OnStart; otherwise _serviceHost is null.
            _serviceHost.Close();
            logSink.Debug("Stopped ServiceHost {0}", Name);
        }
    }
}
