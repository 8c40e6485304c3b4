/*
 * Tests of how licence limits are read. Zero, very large values and out-of-range dates count as
 * unlimited, the conversions turn unlimited values into nulls, and heartbeat grants are left out
 * only on request.
 */
using System;
using Norrovo.Distributor.Server.Licensing;
using Xunit;

namespace Norrovo.Distributor.Tests
{
    public class LimitTests
    {
        [Fact]
        public void ZeroHugeAndOutOfRangeLimitsAreUnlimited()
        {
            Assert.True(LimitValueHelper.IsUnlimited(0u));
            // int.MaxValue as an unsigned count means no limit, as zero does. A small count such
            // as 5 is a real limit.
            Assert.True(LimitValueHelper.IsUnlimited(2147483647u));
            Assert.False(LimitValueHelper.IsUnlimited(5u));
            Assert.True(LimitValueHelper.IsUnlimited(TimeSpan.Zero));
            Assert.False(LimitValueHelper.IsUnlimited(TimeSpan.FromDays(1)));
            Assert.True(LimitValueHelper.IsUnlimited(new DateTime(1999, 12, 31)));
            Assert.False(LimitValueHelper.IsUnlimited(new DateTime(2030, 1, 1)));
        }

        [Fact]
        public void LicenseLimitsBecomeOptionalCountsAndDates()
        {
            Assert.Null(LimitConversions.ToOptionalCount(0u));
            Assert.Equal(5, LimitConversions.ToOptionalCount(5u));
            // Unlike ToOptionalCount, a zero available amount stays zero instead of becoming null.
            Assert.Equal(0, LimitConversions.ToOptionalAvailable(0u));
            Assert.Null(LimitConversions.ToOptionalDate(new DateTime(3001, 1, 1)));
            // uint.MaxValue does not fit in an int, so it clamps to int.MaxValue instead of
            // wrapping to a negative number.
            Assert.Equal(int.MaxValue, LimitConversions.ClampToInt(uint.MaxValue));
        }

        [Fact]
        public void HeartbeatGrantsAreSkippedOnlyWhenAskedAndOtherGrantsAlwaysCount()
        {
            // The third constructor argument marks the grant as a heartbeat grant.
            var heartbeat = new LicenceGrant(1, 1, true);
            var plain = new LicenceGrant(1, 1, false);

            Assert.False(heartbeat.IsApplicable(skipHeartbeat: true));
            Assert.True(heartbeat.IsApplicable());
            Assert.True(plain.IsApplicable(skipHeartbeat: true));
            Assert.True(plain.IsApplicable());
        }
    }
}
