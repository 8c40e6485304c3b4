using System.Collections.Generic;
using System.Linq;
using Norrovo.Distributor.Core.Logging;

namespace Norrovo.Distributor.Server.HostedApplications
{
    /// <summary>
    /// A part of the host that starts and stops under a name.
    /// </summary>
    public abstract class NamedService
    {
        public abstract string Name { get; }

        protected abstract void OnStart(LogSink logSink);

        protected abstract void OnStop(LogSink logSink);

        public void Start(LogSink logSink)
        {
            OnStart(logSink);
        }

        public void Stop(LogSink logSink)
        {
            OnStop(logSink);
        }
    }

    /// <summary>
    /// Starts its services in order and stops them in reverse order.
    /// </summary>
    public class CompositeNamedService
    {
        private readonly LogSink _logSink;
        private readonly NamedService[] _services;

        public CompositeNamedService(LogSinkFactory logSinkFactory, IEnumerable<NamedService> services)
        {
            _logSink = logSinkFactory.CreateFor<CompositeNamedService>();
            _services = services.ToArray();
        }

        public void Start()
        {
            foreach (var service in _services)
            {
                service.Start(_logSink);
            }
        }

        public void Stop()
        {
            foreach (var service in _services.Reverse())
            {
                service.Stop(_logSink);
            }
        }
    }
}
