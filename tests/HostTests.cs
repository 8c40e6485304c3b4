using System;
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
            var binding = new WSHttpBinding(SecurityMode.None) { MaxReceivedMessageSize = 4194304 };
            return new ChannelFactory<T>(binding, new EndpointAddress("http://localhost:8731/Norrovo.Distributor.Services/" + name)).CreateChannel();
        }

        [Fact]
        public void HostStartsTheServicesOnLoopbackAndStopsThem()
        {
            var host = new RunningHost();
            try
            {
                Assert.False(string.IsNullOrEmpty(Client<IServiceVersion>("ServiceVersion").ServiceVersion()));

                var fault = Assert.ThrowsAny<FaultException>(() => Client<INamedUserRepository>("NamedUserRepository").All(new ProductId { Name = "P", Version = "1.0" }));
                Assert.StartsWith("The server was unable to process the request", fault.Message);
            }
            finally
            {
                host.Dispose();
            }
            Assert.ThrowsAny<CommunicationException>(() => Client<IServiceVersion>("ServiceVersion").ServiceVersion());
        }

        [Fact]
        public void InstallerRegistersAnAutomaticLocalSystemServiceNamedAfterTheHost()
        {
            var installers = new HostInstaller().Installers;
            var process = Assert.IsType<ServiceProcessInstaller>(installers[0]);
            var service = Assert.IsType<ServiceInstaller>(installers[1]);

            Assert.Equal(ServiceAccount.LocalSystem, process.Account);
            Assert.Equal("Norrovo.Distributor.Host", service.ServiceName);
            Assert.Equal(ServiceStartMode.Automatic, service.StartType);
        }
    }
}
