/*
 * Tests of the service layer through a kernel loaded with the service module. They cover which
 * named service hosts it binds, the version service, and the usage audit log. They also check that
 * each service built on the licensing runtime fails because the runtime refuses to run without a
 * permutation. Services are fetched by class name through reflection. A refusal is recognised by
 * walking an exception's inner chain for an exception that comes from, or is thrown in, the
 * runtime's assembly.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Ninject;
using Ninject.Parameters;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Client.Allocation;
using Norrovo.Distributor.Contracts.Client.Allocation.Checkout;
using Norrovo.Distributor.Contracts.Client.Allocation.FeatureLeasing;
using Norrovo.Distributor.Contracts.Client.Diagnostics;
using Norrovo.Distributor.Contracts.Server;
using Norrovo.Distributor.Server.HostedApplications;
using Norrovo.Distributor.Services;
using Norrovo.Distributor.Services.Allocation.Repository;
using Norrovo.Distributor.Services.Hosting;
using Xunit;

namespace Norrovo.Distributor.Tests
{
    public class ServicesTests
    {
        /// <summary>
        /// One kernel is shared by every test in the class, and being static, the module loads only
        /// once.
        /// </summary>
        private static readonly IKernel Kernel = new StandardKernel(new ServiceModule());

        private static T Service<T>(string className)
        {
            // The class name is relative to the services namespace and may carry a sub-namespace,
            // for example Allocation.UsageSummaryService. The true flag makes a wrong name throw
            // instead of returning null.
            return (T)Kernel.Get(typeof(ServiceModule).Assembly.GetType("Norrovo.Distributor.Services." + className, true));
        }

        /// <summary>
        /// The licensing runtime itself throws somewhere in the chain: with no permutation it
        /// refuses to serve the protected code.
        /// </summary>
        internal static void AssertRefusedByTheRuntime(Exception e)
        {
            var runtime = typeof(Microsoft.Licensing.SLMRuntime).Assembly;
            var first = e;
            // Walks from the outer exception inward. The first exception whose type lives in the
            // runtime's assembly, or whose throwing method is declared there, passes the check.
            for (; e != null; e = e.InnerException)
            {
                if (e.GetType().Assembly == runtime || (e.TargetSite != null && e.TargetSite.DeclaringType.Assembly == runtime))
                {
                    return;
                }
            }
            // The message shows the outermost exception, which was saved before the loop reused e.
            Assert.Fail("The licensing runtime did not refuse: " + first);
        }

        [Fact]
        public void ServiceModuleBindsOneNamedHostPerServiceContract()
        {
            // Each bound NamedService carries the full name of its contract.
            var names = Kernel.GetAll<NamedService>().Select(s => s.Name).ToList();

            Assert.Contains(typeof(IServiceVersion).FullName, names);
            foreach (var contract in new[] { typeof(IBatchAllocation), typeof(IBatchCheckout), typeof(IAcquireFeatures), typeof(ICheckoutManagement), typeof(IFeatureLeaseAllocation) })
            {
                Assert.Contains(contract.FullName, names);
            }
            // No name appears twice, so each contract has a single host.
            Assert.Equal(names.Count, names.Distinct().Count());
        }

        [Fact]
        public void ServiceVersionIsTheServicesFileVersion()
        {
            // The returned version string must equal the file version read from the services
            // assembly on disk.
            Assert.Equal(FileVersionInfo.GetVersionInfo(typeof(ServiceModule).Assembly.Location).FileVersion,
                Service<IServiceVersion>("ServiceVersion").ServiceVersion());
        }

        [Theory]
        [InlineData("VendorInformation")]
        [InlineData("SetupSignedSession")]
        [InlineData("ProductListService")]
        [InlineData("LicenseDetailsService")]
        [InlineData("LicenseEnumerationService")]
        [InlineData("BatchProductConfigurationService")]
        [InlineData("ServiceHealthService")]
        [InlineData("ServiceInformationService")]
        [InlineData("BatchAllocationService")]
        [InlineData("BatchCheckoutService")]
        [InlineData("AcquireFeaturesService")]
        [InlineData("CheckoutManagementService")]
        [InlineData("FeatureLeaseAllocationService")]
        public void ServicesOverTheDistributorRuntimeAreRefusedByTheRuntime(string className)
        {
            // Only resolving the class is wrapped here, so construction itself must reach the
            // runtime's refusal.
            AssertRefusedByTheRuntime(Assert.ThrowsAny<Exception>(() => Service<object>(className)));
        }
    

        [Fact]
        public void ServiceHostsCarryTheLoggingBehaviourWhoseOpeningTheRuntimeRefuses()
        {
            // The host is built around the version service instance, which constructs without
            // error. Only opening the host fails.
            var host = Kernel.Get<SingletonServiceHost>(new ConstructorArgument("singletonInstance", Service<object>("ServiceVersion")));

            Assert.Contains(host.Description.Behaviors, b => b is LoggingServiceBehavior);
            AssertRefusedByTheRuntime(Assert.ThrowsAny<Exception>(() => host.Open()));
        }

        [Fact]
        public void TheServicesInstallerIsRefusedByTheRuntime()
        {
            AssertRefusedByTheRuntime(Assert.ThrowsAny<Exception>(() => new PermutationInstaller()));
        }

        [Fact]
        public void ActivationCallsRunIntoTheRuntimesRefusal()
        {
            // This service constructs without error, and it is its calls that fail.
            var activation = Service<ILicenseActivation>("LicenseActivationService");

            AssertRefusedByTheRuntime(Assert.ThrowsAny<Exception>(() => activation.IsValidActivationKey("AAAAA-BBBBB-CCCCC-DDDDD")));
            AssertRefusedByTheRuntime(Assert.ThrowsAny<Exception>(() => Service<IActivationSummary>("ActivationSummaryService").List()));
        }

        [Fact]
        public void PoolStatusRunsIntoTheRuntimesRefusal()
        {
            var pools = Service<IPoolStatus>("PoolStatusService");

            AssertRefusedByTheRuntime(Assert.ThrowsAny<Exception>(() => pools.Summary(new ProductId { Name = "P", Version = "1.0" })));
        }

        [Fact]
        public void UsageSummaryRunsIntoTheRuntimesRefusal()
        {
            var usage = Service<IUsageSummary>("Allocation.UsageSummaryService");

            AssertRefusedByTheRuntime(Assert.ThrowsAny<Exception>(() => usage.Summarize(new ProductId { Name = "P", Version = "1.0" })));
        }

        [Fact]
        public void UsageLogOpensAFirstSeenLesseeThenLogsItsAcquiredFeatures()
        {
            // A fresh repository under a random name keeps this test's events apart from any other
            // log4net configuration, and the memory appender captures those events.
            var repository = log4net.LogManager.CreateRepository(Guid.NewGuid().ToString());
            var memory = new log4net.Appender.MemoryAppender();
            log4net.Config.BasicConfigurator.Configure(repository, memory);
            var audit = new AllocationOperationAudit(log4net.LogManager.GetLogger(repository.Name, "Usage"));

            // Two lines are expected: one opening the session and one listing the acquired
            // features joined by commas. Each line starts with the lessee's name.
            audit.Audit(null, new[] { new KnownContext(new LesseeIdentity(null, new byte[] { 1 }, new byte[] { 2 }, "ann"), new[] { "a", "b" }) });

            Assert.Equal(new[] { "ann,OpenSession", "ann,Acquired,a,b" }, memory.GetEvents().Select(e => e.RenderedMessage));
        }

        [Fact]
        public void NamedUserCallsRunIntoTheRuntimesRefusal()
        {
            var namedUsers = Service<Contracts.Server.INamedUserRepository>("NamedUserRepositoryService");

            AssertRefusedByTheRuntime(Assert.ThrowsAny<Exception>(() => namedUsers.All(new ProductId { Name = "P", Version = "1.0" })));
        }
    }
}
