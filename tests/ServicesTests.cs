using System;
using System.Diagnostics;
using System.Linq;
using Ninject;
using Norrovo.Distributor.Contracts.Client.Diagnostics;
using Norrovo.Distributor.Server.HostedApplications;
using Norrovo.Distributor.Services;
using Xunit;

namespace Norrovo.Distributor.Tests
{
    public class ServicesTests
    {
        private static readonly IKernel Kernel = new StandardKernel(new ServiceModule());

        private static T Service<T>(string className)
        {
            return (T)Kernel.Get(typeof(ServiceModule).Assembly.GetType("Norrovo.Distributor.Services." + className, true));
        }

        /// <summary>
        /// The innermost cause is thrown by the licensing runtime itself: with no permutation the
        /// runtime refuses to serve the protected code.
        /// </summary>
        internal static void AssertRefusedByTheRuntime(Exception e)
        {
            while (e.InnerException != null)
            {
                e = e.InnerException;
            }
            Assert.Equal(typeof(Microsoft.Licensing.SLMRuntime).Assembly, e.TargetSite.DeclaringType.Assembly);
        }

        [Fact]
        public void ServiceModuleBindsOneNamedHostPerServiceContract()
        {
            var names = Kernel.GetAll<NamedService>().Select(s => s.Name).ToList();

            Assert.Contains(typeof(IServiceVersion).FullName, names);
            Assert.Equal(names.Count, names.Distinct().Count());
        }

        [Fact]
        public void ServiceVersionIsTheServicesFileVersion()
        {
            Assert.Equal(FileVersionInfo.GetVersionInfo(typeof(ServiceModule).Assembly.Location).FileVersion,
                Service<IServiceVersion>("ServiceVersion").ServiceVersion());
        }

        [Theory]
        [InlineData("VendorInformation")]
        [InlineData("SetupSignedSession")]
        [InlineData("ProductListService")]
        [InlineData("LicenseDetailsService")]
        public void ServicesOverTheDistributorRuntimeAreRefusedByTheRuntime(string className)
        {
            AssertRefusedByTheRuntime(Assert.ThrowsAny<Exception>(() => Service<object>(className)));
        }
    }
}
