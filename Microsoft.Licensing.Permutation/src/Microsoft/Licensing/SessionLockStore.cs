/*
 * Persists the table of open sessions, keyed by session id, as one serialized value in a
 * LicenseStorage. It also answers cross-session questions, such as how many uses of a feature are
 * locked under an activation key. ReadData rebuilds the table through Load, ClearCached drops it,
 * and IsDataCached reports whether it is held. Changes run inside yfb and are saved at once, while
 * lookups use yfa. A 60-second availability cache, keyed by feature name without regard to case,
 * spares repeated checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing
{
    internal class SessionLockStore : Fa2020_6e3db
    {
        private readonly LicenseStorage storage;
        private LockingState lockingState;
        private const string LockingStateValueName = "_tmpbalikeda63";
        private AvailabilityCache availabilityCache = new AvailabilityCache();

        /// <summary>
        /// Only the storage reference is kept; whether storage is enabled is read on each later
        /// call.
        /// </summary>
        internal SessionLockStore(LicenseStorage licenseStorage)
        {
            if (licenseStorage == null)
            {
                throw new ArgumentNullException();
            }
            storage = licenseStorage;
        }

        public void Initialize()
        {
            yfd("A245_NG100", new TimeSpan(0, 1, 0));
            yez();
        }

        /// <summary>
        /// The cache lookup, and any CanLock refresh it triggers, run inside one yfb scope through
        /// RunLocked.
        /// </summary>
        internal bool IsAvailableCached(uint useCount, string featureName, AvailabilityProvider provider)
        {
            return RunLocked(() => availabilityCache.IsAvailable(useCount, featureName, provider));
        }

        /// <summary>
        /// The yfb scope is disposed even when the action throws.
        /// </summary>
        internal bool RunLocked(LockedAction action)
        {
            using (yfb())
            {
                return action();
            }
        }

        /// <summary>
        /// Does nothing when storage is disabled. Otherwise the record replaces any entry with the
        /// same mlv id, and the whole table is saved within the same scope.
        /// </summary>
        internal void Register(FO2020_6e3db session)
        {
            if (IsEnabled())
            {
                using (yfb())
                {
                    lockingState.StoreSession(session);
                    Save();
                }
            }
        }

        /// <summary>
        /// Removing an id that is not present leaves the table unchanged, but the table is still
        /// saved.
        /// </summary>
        internal void Unregister(string sessionId)
        {
            if (IsEnabled())
            {
                using (yfb())
                {
                    lockingState.RemoveSession(sessionId);
                    Save();
                }
            }
        }

        internal bool IsEnabled()
        {
            return storage.IsEnabled;
        }

        internal bool IsSessionRegistered(string sessionId)
        {
            using (yfa())
            {
                return lockingState.Sessions[sessionId] != null;
            }
        }

        /// <summary>
        /// Keeps the locks whose wfy equals the activation key under ordinal, case-sensitive
        /// equality. A session id that maps to no state throws GenException instead of being
        /// skipped.
        /// </summary>
        internal FR2020_6e3db GetLicenseLocks(string activationKey)
        {
            using (yfa())
            {
                FR2020_6e3db locks = new FR2020_6e3db();
                foreach (string sessionId in lockingState.Sessions.Keys)
                {
                    FR2020_6e3db sessionLocks = GetSessionLockedFeatures(sessionId);
                    if (sessionLocks == null)
                    {
                        throw new GenException("Fatal: GetSessionLockedFeatures returned null for session {0}", new object[] { sessionId });
                    }
                    foreach (sY2020_6e3db featureLock in sessionLocks)
                    {
                        if (featureLock.wfy == activationKey)
                        {
                            locks.vpe(featureLock);
                        }
                    }
                }
                return locks;
            }
        }

        private FR2020_6e3db GetSessionLockedFeatures(string sessionId)
        {
            using (yfa())
            {
                FO2020_6e3db session = lockingState.FindSession(sessionId);
                if (session == null)
                {
                    return null;
                }
                return session.mlu;
            }
        }

        /// <summary>
        /// Compares feature names without regard to case. Example: two sessions holding "Feature"
        /// with wgc 2 and 1 under the same key give 3.
        /// </summary>
        internal uint GetLockCount(string activationKey, string featureName)
        {
            using (yfa())
            {
                uint count = 0u;
                FR2020_6e3db locks = GetLicenseLocks(activationKey);
                foreach (sY2020_6e3db featureLock in locks)
                {
                    if (StringUtil.CompareIgnoreCase(featureLock.wgb, featureName))
                    {
                        count += featureLock.wgc;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Returns the Hashtable's live Values collection, not a copy.
        /// </summary>
        internal ICollection SessionStates
        {
            get
            {
                using (yfa())
                {
                    return lockingState.Sessions.Values;
                }
            }
        }

        /// <summary>
        /// Runs only when storage is enabled. Accessibility is checked before configuration, and
        /// each failure has its own exception.
        /// </summary>
        internal void CheckStorage()
        {
            if (IsEnabled())
            {
                if (!storage.IsAccessible())
                {
                    throw new StorageInaccessibleException();
                }
                if (!storage.IsConfigured())
                {
                    throw new Norrovo.Licensing.StorageNotConfiguredException();
                }
            }
        }

        protected override bool IsDataCached
        {
            get
            {
                return lockingState != null;
            }
        }

        protected override void ClearCached()
        {
            lockingState = null;
        }

        protected override void ReadData()
        {
            Load();
        }

        private void Save()
        {
            if (lockingState == null)
            {
                throw new GenException("No LockingState available");
            }
            byte[] data = lockingState.bkb();
            storage.WriteBytes(string.Empty, LockingStateValueName, data);
        }

        /// <summary>
        /// Creates a fresh empty table first, so lockingState is never null after Load. Disabled
        /// storage, a missing or empty value, or a swallowed read or parse error all leave an empty
        /// table. Stale sessions are removed only after a successful parse.
        /// </summary>
        private void Load()
        {
            lockingState = new LockingState();
            if (IsEnabled())
            {
                try
                {
                    byte[] data = storage.ReadBytes(string.Empty, LockingStateValueName);
                    if (data != null && data.Length != 0)
                    {
                        lockingState.wff(data);
                        RemoveStaleSessions();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Stale sessions are gathered first and removed in a second pass, because removing from a
        /// Hashtable while enumerating it throws. Example: sessions for process ids 100 and 200,
        /// with only 100 running, lose the 200 entry.
        /// </summary>
        private void RemoveStaleSessions()
        {
            uint[] runningProcessIds = GetRunningProcessIds();
            ArrayList staleSessions = new ArrayList();
            foreach (FO2020_6e3db session in lockingState.Sessions.Values)
            {
                if (Array.IndexOf<uint>(runningProcessIds, (uint)session.mmb) < 0)
                {
                    staleSessions.Add(session);
                }
            }
            foreach (FO2020_6e3db session in staleSessions)
            {
                lockingState.RemoveSession(session.mlv);
            }
        }

        /// <summary>
        /// uci fetches the first entry and ucj each next one until a call returns false. vtb is
        /// applied to the entry before every call, and each ssz value is collected. In the finally
        /// block a non-zero handle is passed to ucc, even if the walk throws.
        /// </summary>
        private uint[] GetRunningProcessIds()
        {
            ArrayList processIds = new ArrayList();
            IntPtr snapshot = IntPtr.Zero;
            try
            {
                snapshot = oY2020_6e3db.uch(2u, 0u);
                oY2020_6e3db.bpf entry = default(oY2020_6e3db.bpf);
                oY2020_6e3db.bpf.vtb(ref entry);
                bool found = oY2020_6e3db.uci(snapshot, ref entry);
                while (found)
                {
                    processIds.Add(entry.ssz);
                    oY2020_6e3db.bpf.vtb(ref entry);
                    found = oY2020_6e3db.ucj(snapshot, ref entry);
                }
            }
            finally
            {
                if (snapshot != IntPtr.Zero)
                {
                    oY2020_6e3db.ucc(snapshot);
                }
            }
            return (uint[])ArrayBuilder.CreateArray(processIds, typeof(uint), null);
        }

        private class Pair
        {
            public static Pair<TFirst, TSecond> Create<TFirst, TSecond>(TFirst first, TSecond second)
            {
                return new Pair<TFirst, TSecond>(first, second);
            }
        }

        private class Pair<TFirst, TSecond>
        {
            private TFirst first;
            private TSecond second;

            public Pair(TFirst firstValue, TSecond secondValue)
            {
                first = firstValue;
                second = secondValue;
            }

            public TFirst First
            {
                get
                {
                    return first;
                }
            }

            public TSecond Second
            {
                get
                {
                    return second;
                }
            }
        }

        /// <summary>
        /// Each value is stored beside a UTC expiry set lifetimeSeconds after its last refresh.
        /// </summary>
        private class ExpiringCache<TKey, TValue> : Dictionary<TKey, Pair<DateTime, TValue>> where TValue : struct
        {
            private readonly int lifetimeSeconds;

            public ExpiringCache(int lifetime, IEqualityComparer<TKey> comparer) : base(comparer)
            {
                lifetimeSeconds = lifetime;
            }

            /// <summary>
            /// An entry counts as a hit only when it has not expired and isSufficient accepts it; a
            /// hit skips the factory. Otherwise a factory value is stored with a fresh expiry and
            /// the call returns true, while a null value removes any old entry and returns false.
            /// The indexer is used for existing keys because Add throws on them.
            /// </summary>
            public bool TryRefresh(TKey key, ValueFactory<TValue?> factory, Predicate<TValue?> isSufficient)
            {
                Pair<DateTime, TValue> entry;
                bool found = TryGetValue(key, out entry);
                if (found && entry.First > DateTime.UtcNow && isSufficient(entry.Second))
                {
                    return true;
                }
                TValue? value = factory();
                if (value.HasValue)
                {
                    Pair<DateTime, TValue> refreshed = Pair.Create(DateTime.UtcNow.AddSeconds(lifetimeSeconds), value.Value);
                    if (found)
                    {
                        this[key] = refreshed;
                    }
                    else
                    {
                        Add(key, refreshed);
                    }
                    return true;
                }
                if (found)
                {
                    Remove(key);
                }
                return false;
            }

            public delegate T ValueFactory<T>();
        }

        private class AvailabilityCache : ExpiringCache<string, uint>
        {
            public AvailabilityCache() : base(60, StringComparer.OrdinalIgnoreCase)
            {
            }

            /// <summary>
            /// A cached value answers any count up to itself. Example: with 3 cached, a count of 2
            /// is a hit, while 5 runs the provider.
            /// </summary>
            public bool IsAvailable(uint useCount, string featureName, AvailabilityProvider provider)
            {
                return TryRefresh(featureName, () => provider(), cached => useCount <= cached);
            }
        }

        private class LockingState : SerializableBase
        {
            private Hashtable sessions = new Hashtable();

            public IDictionary Sessions
            {
                get
                {
                    return sessions;
                }
            }

            public override void Process(BinaryObjectWriter writer)
            {
                SerializableBase.bjw(writer, sessions);
            }

            /// <summary>
            /// The table is cleared before reading, and again before a read failure is rethrown, so
            /// it never keeps a partial result.
            /// </summary>
            public override void Handle(BinaryObjectReader reader)
            {
                ClearSessions();
                try
                {
                    VersionedSerializable.wfk(reader, typeof(string), typeof(FO2020_6e3db), sessions);
                }
                catch
                {
                    ClearSessions();
                    throw;
                }
            }

            public FO2020_6e3db FindSession(string sessionId)
            {
                return (FO2020_6e3db)sessions[sessionId];
            }

            public void StoreSession(FO2020_6e3db session)
            {
                sessions[session.mlv] = session;
            }

            public void RemoveSession(string sessionId)
            {
                sessions.Remove(sessionId);
            }

            public void ClearSessions()
            {
                sessions.Clear();
            }
        }

        /// <summary>
        /// Null means unavailable, which drops the cached entry.
        /// </summary>
        internal delegate uint? AvailabilityProvider();

        internal delegate bool LockedAction();
    }
}
