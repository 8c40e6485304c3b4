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
    /// Starts its services in order and stops the started ones in reverse order. A service that
    /// fails to start is logged and the others go on. The host reaches it from another application
    /// domain for as long as it runs.
    /// </summary>
    public class CompositeNamedService : System.MarshalByRefObject
    {
        private readonly LogSink _logSink;
        private readonly NamedService[] _services;
        private readonly List<NamedService> _started = new List<NamedService>();

        public CompositeNamedService(LogSinkFactory logSinkFactory, IEnumerable<NamedService> services)
        {
            _logSink = logSinkFactory.CreateFor<CompositeNamedService>();
            _services = services.ToArray();
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Start()
        {
            foreach (var service in _services)
            {
                try
                {
                    service.Start(_logSink);
                    _started.Add(service);
                }
                catch (System.Exception e)
                {
                    _logSink.Swallowing(e, "{0} could not start", service.Name);
                }
            }
        }

        public void Stop()
        {
            foreach (var service in Enumerable.Reverse(_started))
            {
                service.Stop(_logSink);
            }
            _started.Clear();
        }
    }
}
