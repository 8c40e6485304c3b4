/*
 * A named service that, on start, resolves a timer-driven license renewer from the Ninject kernel
 * and, on stop, disposes it, so the renewer lives only between those two calls.
 */
using Ninject;
using Ninject.Syntax;
using Norrovo.Distributor.Core.Logging;
using Norrovo.Distributor.Server.HostedApplications;

namespace Norrovo.Distributor.Services.Hosting
{
    /// <summary>
    /// Runs the scheduled license renewal beside the service hosts, from start to stop.
    /// </summary>
    internal class LicenseRenewalService : NamedService
    {
        private readonly IResolutionRoot _resolutionRoot;
        private TimerScheduledLicenseRenewer _renewer;

        public LicenseRenewalService(IResolutionRoot resolutionRoot)
        {
            _resolutionRoot = resolutionRoot;
        }

        public override string Name
        {
            get { return "LicenseRenewal"; }
        }

        protected override void OnStart(LogSink logSink)
        {
            // The renewer is resolved here rather than in the constructor, so it and its timer
            // exist only while the service runs.
            _renewer = _resolutionRoot.Get<TimerScheduledLicenseRenewer>();
        }

        protected override void OnStop(LogSink logSink)
        {
            // This relies on OnStart having run: CompositeNamedService stops only the services
            // whose start succeeded.
            _renewer.Dispose();
        }
    }
}
