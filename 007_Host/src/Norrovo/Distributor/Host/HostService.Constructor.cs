using System;
using System.Configuration;
using System.IO;
using Ninject;
using Norrovo.Distributor.Core.Logging;
using Norrovo.Distributor.Host.Config;
using Norrovo.Distributor.Server.HostedApplications;
using Norrovo.Distributor.Services;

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
            var settings = ((DistributorHostConfigSection)ConfigurationManager.GetSection(DistributorHostConfigSection.SectionName)).Services;
            var baseDir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings.BaseDir));
            logSinkFactory.CreateFor<HostService>().Info("Running the services from {0} with {1}", baseDir, settings.ConfigFile);
            var domain = AppDomain.CreateDomain(settings.ConfigFile, null, new AppDomainSetup { ApplicationBase = baseDir, ConfigurationFile = Path.Combine(baseDir, settings.ConfigFile) });
            services = ((ServicesKernel)domain.CreateInstanceAndUnwrap(typeof(ServicesKernel).Assembly.FullName, typeof(ServicesKernel).FullName)).Services();
        }
    }

    /// <summary>
    /// Made inside the services' application domain: the kernel of ServiceModule and every service
    /// it binds.
    /// </summary>
    public class ServicesKernel : MarshalByRefObject
    {
        public CompositeNamedService Services()
        {
            var kernel = new StandardKernel(new ServiceModule());
            return new CompositeNamedService(SystemDiagnosticsTraceLogSinkFactory.Instance, kernel.GetAll<NamedService>());
        }
    }
}
