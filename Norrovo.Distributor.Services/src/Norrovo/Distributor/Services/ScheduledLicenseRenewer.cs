/*
 * Runs one renewal pass over stored licenses. It lists every license from the product store and
 * keeps those marked renewable that expire before the given time. It then renews each one through
 * LicenseRenewer by activation key. A monitor lock lets only one pass run at a time, so an
 * overlapping call logs and returns at once instead of waiting. Failures are logged and swallowed,
 * for the lookup and for each license separately, so one bad license does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Licensing;
using Norrovo.Distributor.Core.Logging;
using Norrovo.Distributor.Services.Core.License;
using Norrovo.Distributor.Services.Products;

namespace Norrovo.Distributor.Services
{
    internal class ScheduledLicenseRenewer
    {
        private readonly LogSink _logSink;
        private readonly LicenseRenewer _licenseRenewer;
        private readonly IProductStore _productStore;
        /// <summary>
        /// Guards Renew; it is taken with TryEnter so timer callbacks never queue up behind a
        /// running pass.
        /// </summary>
        private readonly object _runSync = new object();
        
        public ScheduledLicenseRenewer(IProductStore productStore, LogSink logSink, LicenseRenewer licenseRenewer)
        {
            _logSink = logSink;
            _licenseRenewer = licenseRenewer;
            _productStore = productStore;
        }

        /// <summary>
        /// The query is lazy and runs only when enumerated. The comparison is strict, so a license
        /// expiring exactly at expiringBefore is not yet due.
        /// </summary>
        private IEnumerable<LicenseDetail> FindLicensesDueForRenewal(DateTime expiringBefore)
        {
            var renewableLicenses =
                _productStore.FindLicenses().Select(x => x.ToLicenseDetail())
                    .Where(x => x.IsRenewable && x.ExpireDate < expiringBefore);

            return renewableLicenses;
        }

        public void Renew(Func<DateTime> utcNow)
        {
            if (!Monitor.TryEnter(_runSync))
            {
                _logSink.Info("Skipping renew as already in progress");
                return; // don't wait to execute this - bail early
            }
            try
            {
                // utcNow is read once, after the lock is held, so the whole pass uses one cutoff.
                RenewInternal(utcNow());
            }
            finally
            {
                Monitor.Exit(_runSync);
            }
        }

        private void RenewInternal(DateTime utcNow)
        {
            List<LicenseDetail> renewableLicenses;
            try
            {
                // ToList forces the query here so store or conversion errors land in this catch,
                // not inside the loop.
                renewableLicenses = FindLicensesDueForRenewal(utcNow).ToList();
                _logSink.Info("LicenseRenewer retrieved {0} licenses eligible for renewal", renewableLicenses.Count);
            }
            catch (Exception ex)
            {
                _logSink.Swallowing(ex, "LicenseRenewer failed to retrieve eligible licenses");
                return;
            }
            
            foreach (var licenseDetail in renewableLicenses)
            {
                var activationKey = licenseDetail.ActivationKey;
                try
                {
                    _logSink.Info("Trying to renew license with activation key {0} (expiring on {1})", activationKey, licenseDetail.ExpireDate);
                    var renewalResult = _licenseRenewer.Renew(activationKey);
                    _logSink.Info("Renewal for license with activation key {0} finished with result: {1}", activationKey, renewalResult.Outcome);
                }
                catch (Exception ex)
                {
                    // A failure for one key is logged and the loop moves on to the next license.
                    _logSink.Swallowing(ex, "Failed to renew license with activation key {0}", activationKey);
                }
            }
        }
    }
}
