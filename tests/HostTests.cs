/*
 * Tests of the Windows service host: starting it serves the web admin while the service endpoints
 * stay silent, stopping it shuts the web admin down, and its installer registers the service.
 * These tests share the Host collection with the web tests, so xUnit runs them one after another
 * rather than in parallel against the same local ports.
 */
using System;
using System.Net;
using System.ServiceModel;
using System.ServiceProcess;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Client.Diagnostics;
using Norrovo.Distributor.Contracts.Server;
using Norrovo.Distributor.Host;
using Xunit;

namespace Norrovo.Distributor.Tests
{
    [Collection("Host")]
    public class HostTests
    {
        private static T Client<T>(string name)
        {
            // The binding has no transport or message security and a 4 MiB receive limit. The
            // address is the services path plus the service name.
            var binding = new WSHttpBinding(SecurityMode.None) { MaxReceivedMessageSize = 4194304 };
            return new ChannelFactory<T>(binding, new EndpointAddress("http://localhost:8731/Norrovo.Distributor.Services/" + name)).CreateChannel();
        }

        /// <summary>
        /// The runtime refuses every service host's opening (its logging behaviour is protected),
        /// so nothing answers at the services' addresses while the web admin is served.
        /// </summary>
        [Fact]
        public void HostStartsTheWebAdminBesideTheRefusedServicesAndStopsIt()
        {
            var host = new RunningHost();
            try
            {
                // Either creating the channel or making the call must fail with a communication
                // error, since no service host answers.
                Assert.ThrowsAny<CommunicationException>(() => Client<IServiceVersion>("ServiceVersion").ServiceVersion());
                using (var response = (HttpWebResponse)WebRequest.Create("http://localhost:8732/").GetResponse())
                {
                    Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                }
            }
            finally
            {
                // Disposing runs the service's stop step, so the request after the finally block
                // must fail.
                host.Dispose();
            }
            Assert.Throws<WebException>(() => WebRequest.Create("http://localhost:8732/").GetResponse());
        }

        [Fact]
        public void InstallerRegistersAnAutomaticLocalSystemServiceNamedAfterTheHost()
        {
            // Installers are read by position: the process installer first, then the service
            // installer.
            var installers = new HostInstaller().Installers;
            var process = Assert.IsType<ServiceProcessInstaller>(installers[0]);
            var service = Assert.IsType<ServiceInstaller>(installers[1]);

            Assert.Equal(ServiceAccount.LocalSystem, process.Account);
            Assert.Equal("Norrovo.Distributor.Host", service.ServiceName);
            Assert.Equal(ServiceStartMode.Automatic, service.StartType);
        }
    }
}
