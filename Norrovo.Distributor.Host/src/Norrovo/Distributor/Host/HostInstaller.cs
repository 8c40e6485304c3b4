/*
 * Tells the installer utility, through RunInstaller(true), to register the host as a Windows
 * service that runs as LocalSystem and starts automatically.
 */
using System.ServiceProcess;
using System.ComponentModel;
using System.Configuration.Install;


namespace Norrovo.Distributor.Host
{
    [RunInstaller(true)]
    public class HostInstaller : System.Configuration.Install.Installer
    {
        /// <summary>
        /// Evaluates to "Norrovo.Distributor.Host", which matches
        /// DistributorHostConfigSection.SectionName.
        /// </summary>
        internal static string HostNamespace { get { return typeof(HostService).Namespace; } }
        public HostInstaller()
        {
            // standard stuff
            Installers.Add(
                new ServiceProcessInstaller()
                {
                    Account = ServiceAccount.LocalSystem,
                });


            // The service control manager identifies the service by ServiceName, while DisplayName
            // and Description are only labels.
            var hsi = new ServiceInstaller()
            {
                StartType = ServiceStartMode.Automatic,
                ServiceName = HostNamespace,
                DisplayName = "Software Potential Distributor",
                Description = "Allocates Pooled Resources to Software Potential-protected applications",
            };

            Installers.Add(hsi);
        }
    }
}
