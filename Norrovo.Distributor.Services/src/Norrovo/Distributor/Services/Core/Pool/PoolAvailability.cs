using System;

namespace Norrovo.Distributor.Services.Core.Pool
{
    /// <summary>
    /// How long a checkout from the pool may last; maps to the client contract of the same name.
    /// </summary>
    internal class PoolAvailability
    {
        public PoolId Id { get; set; }

        public TimeSpan AvailableTimeSpan { get; set; }
    }
}
