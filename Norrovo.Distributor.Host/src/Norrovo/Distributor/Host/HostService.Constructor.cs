using System;
using System.Configuration;
using System.IO;
using System.Linq;
using Ninject;
using Norrovo.Distributor.Core.Logging;
using Norrovo.Distributor.Host.Config;
using Norrovo.Distributor.Server.HostedApplications;
using Norrovo.Distributor.Services;
using WebServer;

namespace Norrovo.Distributor.Host
{
    public partial class HostService
    {
        /// <summary>
        /// Builds the services where the Norrovo.Distributor.Host section says they run from: an
        /// application domain over its BaseDir (relative to the host) with its ConfigFile.
        /// </summary>
        public HostService(LogSinkFactory logSinkFactory)
        {
            ServiceName = HostInstaller.HostNamespace;
            var section = (DistributorHostConfigSection)ConfigurationManager.GetSection(DistributorHostConfigSection.SectionName);
            var settings = section.Services;
            var baseDir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings.BaseDir));
            var webDir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, section.Web.BaseDir));
            logSinkFactory.CreateFor<HostService>().Info("Running the services from {0} with {1}, the web admin from {2} at port {3}", baseDir, settings.ConfigFile, webDir, section.Web.Port);
            var domain = AppDomain.CreateDomain(settings.ConfigFile, null, new AppDomainSetup { ApplicationBase = baseDir, ConfigurationFile = Path.Combine(baseDir, settings.ConfigFile) });
            services = ((ServicesKernel)domain.CreateInstanceAndUnwrap(typeof(ServicesKernel).Assembly.FullName, typeof(ServicesKernel).FullName)).Services(webDir, section.Web.Vdir, section.Web.Port);
        }
    }

    /// <summary>
    /// Made inside the services' application domain: the kernel of ServiceModule and every service
    /// it binds, then the web admin.
    /// </summary>
    public class ServicesKernel : MarshalByRefObject
    {
        public CompositeNamedService Services(string webDir, string webVdir, int webPort)
        {
            var kernel = new StandardKernel(new ServiceModule());
            return new CompositeNamedService(SystemDiagnosticsTraceLogSinkFactory.Instance, kernel.GetAll<NamedService>().Concat(new[] { new WebAdmin(webDir, webVdir, webPort) }));
        }
    }

    /// <summary>
    /// Serves the web admin site through the ASP.NET host while the host runs.
    /// </summary>
    public class WebAdmin : NamedService
    {
        private readonly string _dir;
        private readonly string _vdir;
        private readonly int _port;
        private AspNetServer _server;

        public WebAdmin(string dir, string vdir, int port)
        {
            _dir = dir;
            _vdir = vdir;
            _port = port;
        }

        public override string Name
        {
            get { return "WebAdmin"; }
        }

        protected override void OnStart(LogSink logSink)
        {
            _server = new AspNetServer(_port, _vdir, _dir);
            logSink.Info("Web admin at http://localhost:{0}{1}", _port, _vdir);
        }

        protected override void OnStop(LogSink logSink)
        {
            _server.Dispose();
        }
    }
}
