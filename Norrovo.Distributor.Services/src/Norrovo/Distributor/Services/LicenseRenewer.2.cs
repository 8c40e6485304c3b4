/*
 * Renews expired, renewable licenses by re-running activation with each one's stored activation
 * key. Renew takes a non-blocking lock, reads the clock once, snapshots the eligible licenses,
 * then activates them one at a time. Failures are logged and swallowed, so one bad license does
 * not stop the rest.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using Norrovo.Distributor.Services.Core.License;
using Norrovo.Distributor.Core.Logging;
namespace Norrovo.Distributor.Services
{
    class LicenseRenewer
    {
        /// <summary>
        /// Eligible means IsRenewable and ExpireDate strictly before now, so a license expiring
        /// exactly at now waits for a later run. The query is lazy: licenseSource.lvl() runs only
        /// when it is enumerated.
        /// </summary>
        private IEnumerable<LicenseDetail> GetEligibleLicenses(System.DateTime now) { return (from productFeature in licenseSource.lvl()
                   select productFeature.ToLicenseDetail() into license
                   where license.IsRenewable && license.ExpireDate < now
                   select license); }
        private readonly LogSink log;
        private readonly LicenseKeyActivator activator;
        private readonly HR2020_6e3db licenseSource;
        private readonly object renewLock = new object();
        public LicenseRenewer(HR2020_6e3db licenseSource, LogSink log, LicenseKeyActivator activator)
        {
            this.log = log;
            this.activator = activator;
            this.licenseSource = licenseSource;
        }
        public void Renew(System.Func<System.DateTime> clock)
        {
            // TryEnter without a timeout returns false at once while another thread holds the
            // lock, so an overlapping Renew logs and exits instead of queueing.
            if (!System.Threading.Monitor.TryEnter(renewLock))
            {
                log.Info("Skipping renew as already in progress");
                return;
            }
            // The clock is called once, inside the lock, so every license in this pass is compared
            // with the same instant; finally releases the lock even if the clock throws.
            try { RenewEligibleLicenses(clock()); }
            finally { System.Threading.Monitor.Exit(renewLock); }
        }
        private void RenewEligibleLicenses(System.DateTime now)
        {
            System.Collections.Generic.List<LicenseDetail> toRenew;
            try
            {
                // ToList forces the lazy query here, so source errors are caught by this try
                // rather than partway through the loop.
                toRenew = GetEligibleLicenses(now).ToList();
                log.Info("LicenseRenewer retrieved {0} licenses eligible for renewal", toRenew.Count);
            }
            catch (System.Exception exception)
            {
                log.Swallowing(exception, "LicenseRenewer failed to retrieve eligible licenses");
                return;
            }
            foreach (LicenseDetail license in toRenew)
            {
                string activationKey = license.ActivationKey;
                try
                {
                    log.Info("Trying to renew license with activation key {0} (expiring on {1})", activationKey, license.ExpireDate);
                    // A null result would throw on Outcome below; the catch logs and swallows that
                    // as well.
                    ActivationResult result = activator.Activate(activationKey);
                    log.Info("Renewal for license with activation key {0} finished with result: {1}", activationKey, result.Outcome);
                }
                catch (System.Exception exception)
                {
                    log.Swallowing(exception, "Failed to renew license with activation key {0}", activationKey);
                }
            }
        }
    }
}
