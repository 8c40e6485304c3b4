/*
 * Captures a set of lease records together with the instant they were evaluated at, and
 * precomputes which of them are still unexpired at that instant.
 */
using System;
using System.Linq;

namespace Norrovo.Distributor.Services.Allocation.Repository
{
    class LeaseAllocationsCache
    {
        private LeaseContextData[] _data;
        private DateTime _utcNow;
        private LeaseContextData[] _executables;

        internal LeaseContextData[] Data
        {
            get
            {
                return _data;
            }
            private set
            {
                _data = value;
            }
        }

        public DateTime UtcNow
        {
            get
            {
                return _utcNow;
            }
            private set
            {
                _utcNow = value;
            }
        }

        public LeaseContextData[] Executables
        {
            get
            {
                return _executables;
            }
            private set
            {
                _executables = value;
            }
        }

        public LeaseAllocationsCache(LeaseContextData[] data, DateTime utcNow)
        {
            Data = data;
            UtcNow = utcNow;
            // A lease expiring exactly at UtcNow is left out, because IsUnexpired needs expiry
            // strictly later; a null data array throws here.
            Executables = data.Where(x => x.IsUnexpired(UtcNow)).ToArray();

        }
    }
}
