/*
 * Holds a snapshot of one lessee's open usage: who holds it, its lease tags, the time left and the
 * features granted. All four values are set once by the constructor through private setters. The
 * arrays are stored as passed, so anyone who keeps those array references can still change their
 * contents.
 */
using System;

namespace Norrovo.Distributor.Services.Allocation.Reports
{
    public class OpenUsage
    {
        private Lessee _lessee;
        private LeaseTag[] _tags;
        private TimeSpan _remaining;
        private string[] _features;

        public OpenUsage(Lessee lessee, TimeSpan remaining, string[] features, LeaseTag[] tags)
        {
            Lessee = lessee;
            Tags = tags;
            Features = features;
            Remaining = remaining;
        }

        public Lessee Lessee
        {
            get
            {
                return _lessee;
            }
            private set
            {
                _lessee = value;
            }
        }

        public LeaseTag[] Tags
        {
            get
            {
                return _tags;
            }
            private set
            {
                _tags = value;
            }
        }

        /// <summary>
        /// The value is taken exactly as passed in; GetRemaining in OpenUsageExtensions yields one
        /// already clamped at zero.
        /// </summary>
        public TimeSpan Remaining
        {
            get
            {
                return _remaining;
            }
            private set
            {
                _remaining = value;
            }
        }

        public string[] Features
        {
            get
            {
                return _features;
            }
            private set
            {
                _features = value;
            }
        }
    }
}
