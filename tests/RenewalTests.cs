/*
 * Tests how the timer-driven license renewer reads its polling interval, in minutes, from settings
 * and whether it schedules renewal.
 */
using System;
using System.Collections.Generic;
using Norrovo.Distributor.Core.Logging;
using Norrovo.Distributor.Services;
using Xunit;

namespace Norrovo.Distributor.Tests
{
    public class RenewalTests
    {
        /// <summary>
        /// A product store with no licenses, so a renewal pass would find nothing to renew.
        /// </summary>
        private class NoLicenses : IProductStore
        {
            public IEnumerable<IDistributorLicense> FindLicenses()
            {
                return new IDistributorLicense[0];
            }
        }

        /// <summary>
        /// An empty string and zero both give a zero interval and no schedule. A value of 5 gives
        /// five minutes and a schedule.
        /// </summary>
        [Theory]
        [InlineData("", 0, false)]
        [InlineData("0", 0, false)]
        [InlineData("5", 5, true)]
        public void RenewalIsScheduledEveryGivenNumberOfMinutesAndNotForNoneOrZero(string minutes, int interval, bool scheduled)
        {
            var log = SystemDiagnosticsTraceLogSinkFactory.Instance.CreateFor<RenewalTests>();
            // The inner renewer gets null for every dependency except the log. The test only reads
            // the timer's interval and schedule flag, then disposes it.
            var renewer = new ScheduledLicenseRenewer(new NoLicenses(), log, new LicenseRenewer(null, null, log, null));
            var settings = new DictionarySettingsReader(new Dictionary<string, string> { { "Norrovo.Distributor.Service.RenewalPollingMinutes", minutes } });

            using (var timer = new TimerScheduledLicenseRenewer(renewer, log, settings))
            {
                Assert.Equal(TimeSpan.FromMinutes(interval), timer.RenewalPollingInterval);
                Assert.Equal(scheduled, timer.LicenseRenewalIsScheduled);
            }
        }
    }
}
