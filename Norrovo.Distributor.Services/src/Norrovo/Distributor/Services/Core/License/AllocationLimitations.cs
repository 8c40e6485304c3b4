/*
 * Holds an allocation's time to live and gather threshold, and derives a refresh interval from the
 * time to live. The constructor passes its arguments to SLMRuntime.ExecuteMethod instead of
 * setting the properties directly.
 */
using System;

namespace Norrovo.Distributor.Services.Core.License
{
    internal sealed class AllocationLimitations
    {
        private TimeSpan TimeSpan;
        private int Threshold;

        public TimeSpan TimeToLive
        {
            get { return this.TimeSpan; }
            private set { this.TimeSpan = value; }
        }

        public int GatherThreshold
        {
            get { return this.Threshold; }
            private set { this.Threshold = value; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AllocationLimitations(int threshold, TimeSpan timeSpan)
        {
            object[] arguments = new object[2] { threshold, timeSpan };
            Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "98110f603c7847808bbaf0df4f9666f3", "", arguments, null, null);
        }

        public TimeSpan TimeToRefresh
        {
            // Half the time to live, by integer division of ticks: 10 minutes gives 5 minutes, and
            // 3 ticks gives 1 tick.
            get { return new TimeSpan(this.TimeToLive.Ticks/2); }
        }
    }
}
