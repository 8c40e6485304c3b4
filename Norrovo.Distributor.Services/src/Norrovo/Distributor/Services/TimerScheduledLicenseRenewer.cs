/*
 * Drives ScheduledLicenseRenewer from a System.Threading.Timer. The public constructor reads the
 * polling interval in minutes from settings and chains to the private one. If the interval is
 * non-zero, that constructor starts the timer with no initial delay and that period; if it is
 * zero, it only logs that renewals are off. Each tick calls Renew with DateTime.UtcNow as the
 * clock, and Dispose stops the timer if one was created.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.Licensing;
using Norrovo.Distributor.Core.Logging;
using Norrovo.Distributor.Core.Settings;
using Norrovo.Distributor.Services.Core.License;
using Norrovo.Distributor.Services.Products;

namespace Norrovo.Distributor.Services
{
    internal class TimerScheduledLicenseRenewer : IDisposable
    {
        private readonly ScheduledLicenseRenewer _renewer;
        private readonly LogSink _logSink;
        private readonly Timer _renewalScheduler;
        private TimeSpan _licenseRenewalPollingInterval;
        private bool _licenseRenewalIsScheduled;

        /// <summary>
        /// The interval comes from the "Norrovo.Distributor.Service.RenewalPollingMinutes" setting. A
        /// missing or empty value disables renewal, and a non-numeric value throws from int.Parse.
        /// </summary>
        public TimerScheduledLicenseRenewer(ScheduledLicenseRenewer renewer, LogSink logSink, SettingsReader settingsReader)
            : this(renewer, logSink, ReadRenewalPollingInterval(settingsReader))
        {
        }

        private TimerScheduledLicenseRenewer(ScheduledLicenseRenewer renewer, LogSink logSink, TimeSpan pollingInterval)
        {
            _logSink = logSink;
            _renewer = renewer;
            RenewalPollingInterval = pollingInterval;
            // A setting of "0" also yields TimeSpan.Zero and so disables renewal, exactly like a
            // missing value.
            if (pollingInterval != RenewalPollingIntervalDisabled)
            {
                // A due time of zero fires the first pass right away on a thread-pool thread and
                // later passes every interval; the renewer's lock skips a tick that overlaps a
                // running pass.
                _renewalScheduler = new Timer(Timer_Elapsed, null, TimeSpan.Zero, pollingInterval);
                logSink.Info("Scheduling Automatic License Renewals; polling interval is set to {0}", pollingInterval);
                LicenseRenewalIsScheduled = true;
                return;
            }
            logSink.Info("Automatic License Renewals not scheduled to run");
            LicenseRenewalIsScheduled = false;
        }

        private static TimeSpan ReadRenewalPollingInterval(SettingsReader settingsReader)
        {
            var renewalPollingInterval = settingsReader.TryReadSetting("Norrovo.Distributor.Service.RenewalPollingMinutes");
            if (string.IsNullOrEmpty(renewalPollingInterval))
            {
                return RenewalPollingIntervalDisabled;
            }
            // Example: "30" gives TimeSpan.FromMinutes(30); a negative number passes here, but the
            // Timer constructor then rejects a negative period.
            var renewalPollingIntervalInMinutes = int.Parse(renewalPollingInterval);
            var renewalPollingIntervalTimeSpan = TimeSpan.FromMinutes(renewalPollingIntervalInMinutes);
            return renewalPollingIntervalTimeSpan;
        }

        public TimeSpan RenewalPollingInterval { get { return _licenseRenewalPollingInterval; } private set { _licenseRenewalPollingInterval = value; } }

        public bool LicenseRenewalIsScheduled { get { return _licenseRenewalIsScheduled; } private set { _licenseRenewalIsScheduled = value; } }

        /// <summary>
        /// Zero is the off sentinel, shared by the settings reader and the constructor check.
        /// </summary>
        private static TimeSpan RenewalPollingIntervalDisabled { get { return TimeSpan.Zero; } }

        public void Dispose()
        {
            // The timer is null when renewal was disabled, so only a scheduled instance logs and
            // disposes.
            if (_renewalScheduler != null)
            {
                _logSink.Info("Stopping Automatic License Renewals schedule");
                _renewalScheduler.Dispose();
            }
        }

        private void Timer_Elapsed(object state)
        {
            // The clock is passed as a delegate so ScheduledLicenseRenewer reads it only after it
            // holds its lock.
            _renewer.Renew(() => DateTime.UtcNow);
        }
    }
}
