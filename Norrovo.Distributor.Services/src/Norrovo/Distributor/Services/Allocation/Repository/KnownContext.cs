/*
 * Pairs a lessee identity with the features it holds, one entry per context in the audit
 * snapshots. Both values are set once by the constructor, and the audit matches entries by the
 * identity's instance hash.
 */
namespace Norrovo.Distributor.Services.Allocation.Repository
{
    class KnownContext
    {
        private LesseeIdentity _context;
        private string[] _features;

        public KnownContext(LesseeIdentity context, string[] features)
        {
            Context = context;
            Features = features;
        }

        public LesseeIdentity Context
        {
            get
            {
                return _context;
            }
            private set
            {
                _context = value;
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
