/*
 * Keeps one licensing session per object, along with the feature locks that session holds. The
 * constructor opens the session straight away. It validates the vendor data, builds a state record
 * with process, user and machine details, registers that record with the shared SessionLockStore,
 * and only then installs it as SessionState. Availability checks resolve license entries for a
 * feature, let PlanLocks spread the requested count over them, and ask each chosen license through
 * CanLock. Unlock and UnlockAllFeatures change the lock list inside the store's yfb scope and end
 * with CommitLocks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing
{
    internal sealed partial class LicenseSession : LicenseSessionData, ILicenseSession, ILicenseSessionData, IDisposable
    {
        private readonly SessionLockStore lockStore;
        private readonly su2020_6e3db licenseManager;
        private bool isOpen;
        private readonly LockTable lockTable = new LockTable();

        /// <summary>
        /// The fields must be set before Open runs, because Open registers the new state through
        /// lockStore. A failure in Open propagates out of the constructor and leaves no session
        /// state installed.
        /// </summary>
        internal LicenseSession(Ug2020_6e3db vendorData, su2020_6e3db manager, SessionLockStore store)
        {
            ow2020_6e3db.lmj(this);
            licenseManager = manager;
            lockStore = store;
            isOpen = false;
            Open(vendorData);
        }

        /// <summary>
        /// An empty or null name is ignored silently. Any other name that cannot be counted throws
        /// LimitExceededException, because throwOnFailure is passed as true.
        /// </summary>
        internal void IncrementUsage(string featureName, uint useCount)
        {
            if (StringUtil.IsNullOrEmpty(featureName))
            {
                return;
            }
            IncrementUsageCounter(featureName, useCount, true);
        }

        /// <summary>
        /// Unlike IncrementUsage, an empty or null name here throws ArgumentNullException. The
        /// caller decides whether a refused increment throws or returns false.
        /// </summary>
        bool ILicenseSession.IncUsageCounter(string featureName, uint useCount, bool bThrowOnFailure)
        {
            if (StringUtil.IsNullOrEmpty(featureName))
            {
                throw new ArgumentNullException("featureName");
            }
            return IncrementUsageCounter(featureName, useCount, bThrowOnFailure);
        }

        /// <summary>
        /// VerifySession runs before the license manager is asked. The fug call alone decides the
        /// result, and its limitations output is not used here.
        /// </summary>
        private bool IncrementUsageCounter(string featureName, uint useCount, bool throwOnFailure)
        {
            VerifySession();
            Ug2020_6e3db vendorData = SessionState.mlz;
            Norrovo.Distributor.Internal.UseLimitations limitations;
            bool incremented = licenseManager.fug(false, useCount, featureName, vendorData, out limitations);
            if (!incremented && throwOnFailure)
            {
                throw new LimitExceededException(featureName, useCount);
            }
            return incremented;
        }

        /// <summary>
        /// A use count of zero returns false without touching the cache. On a miss, the delegate
        /// yields lockFlags when CanLock succeeds and null when it fails. Cached uint.MaxValue
        /// satisfies every count for 60 seconds. Cached 0 fails any count of 1 or more, so CanLock
        /// runs again on each call.
        /// </summary>
        internal static bool IsAvailableCached(uint useCount, string featureName, LicenseResolver resolver, SessionLockStore store)
        {
            if (useCount == 0u)
            {
                return false;
            }
            return store.IsAvailableCached(useCount, featureName, delegate
            {
                uint lockFlags;
                if (CanLock(useCount, featureName, resolver, out lockFlags))
                {
                    return lockFlags;
                }
                return null;
            });
        }

        /// <summary>
        /// Runs the same check as IsAvailableCached but never reads the cache. CanLock runs inside
        /// RunLocked, and its lockFlags output is dropped.
        /// </summary>
        internal static bool IsAvailableLocked(uint useCount, string featureName, LicenseResolver resolver, SessionLockStore store)
        {
            uint lockFlags;
            return store.RunLocked(() => CanLock(useCount, featureName, resolver, out lockFlags));
        }

        /// <summary>
        /// Needs both a complete plan and a positive gyn answer from every planned license; a
        /// single refusal makes the result false.
        /// </summary>
        private static bool CanLock(uint useCount, string featureName, LicenseResolver resolver, out uint lockFlags)
        {
            su2020_6e3db.ss2020_6e3db[] entries = resolver(featureName);
            LockCandidate[] candidates = PlanLocks(entries, featureName, useCount, out lockFlags);
            if (candidates == null)
            {
                return false;
            }
            foreach (LockCandidate candidate in candidates)
            {
                if (!candidate.CanLock())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Fills the count greedily in the order the resolver returned the entries, taking from
        /// each at most its available TotalUsageCount. Example: a count of 5 over entries offering
        /// 3 and 4 gives candidates for 3 and 2 and stops. Entries offering 3 and 1 leave 1 unmet,
        /// so the method returns null. An empty entry array with a positive count also returns
        /// null.
        /// </summary>
        private static LockCandidate[] PlanLocks(su2020_6e3db.ss2020_6e3db[] entries, string featureName, uint useCount, out uint lockFlags)
        {
            List<LockCandidate> candidates = new List<LockCandidate>();
            bool anyFlagged = false;
            uint remaining = useCount;
            foreach (su2020_6e3db.ss2020_6e3db entry in entries)
            {
                uint available = entry.yay.Available.TotalUsageCount;
                uint taken = available >= remaining ? remaining : available;
                anyFlagged = anyFlagged || entry.ybe;
                candidates.Add(new LockCandidate(entry, featureName, taken));
                remaining -= taken;
                if (remaining == 0u)
                {
                    break;
                }
            }
            // The value is 0 when any entry visited before the loop stopped has ybe set, and
            // uint.MaxValue otherwise. IsAvailableCached caches this value.
            lockFlags = anyFlagged ? 0u : uint.MaxValue;
            if (remaining == 0u)
            {
                return candidates.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Forwards to the counted overload with a use count of 1.
        /// </summary>
        IFeatureLock ILicenseSession.LockFeature(string sFeatureName, bool bThrowOnFailure)
        {
            return ((ILicenseSession)this).LockFeature(sFeatureName, 1u, bThrowOnFailure);
        }

        /// <summary>
        /// Forwards to LockFeatures with a use count of 1 per feature.
        /// </summary>
        IFeatureLock[] ILicenseSession.LockFeatures(string[] featureNames, bool bThrowOnFailure)
        {
            return LockFeatures(featureNames, 1u, bThrowOnFailure);
        }

        /// <summary>
        /// Unlike PlanLocks, each feature must be served whole by one entry. That entry is the
        /// first in list order that has the feature (pag), offers at least useCount of available
        /// usage and has at least one available lock. Names without such an entry go into the
        /// caller's missingFeatures list. The returned array holds candidates for the other names,
        /// in input order.
        /// </summary>
        private static LockCandidate[] SelectLockable(List<su2020_6e3db.ss2020_6e3db> entries, string[] featureNames, uint useCount, List<string> missingFeatures)
        {
            List<LockCandidate> candidates = new List<LockCandidate>();
            foreach (string featureName in featureNames)
            {
                string name = featureName;
                su2020_6e3db.ss2020_6e3db match = entries.Find(delegate(su2020_6e3db.ss2020_6e3db entry)
                {
                    if (!entry.pag(name))
                    {
                        return false;
                    }
                    IFeatureRuntimeCounters available = entry.pae(name).Available;
                    return available.TotalUsageCount >= useCount && available.LockCount >= 1u;
                });
                if (match == null)
                {
                    missingFeatures.Add(name);
                }
                else
                {
                    candidates.Add(new LockCandidate(match, name, useCount));
                }
            }
            return candidates.ToArray();
        }

        /// <summary>
        /// Each lock record carries the license's activation key, the results of vpn and vpo, the
        /// feature name and the feature's gyp bytes as hex. A null gyp result throws
        /// LicenseIntegrityException, so no partial collection is returned.
        /// </summary>
        private FR2020_6e3db BuildLocks(LockCandidate[] candidates)
        {
            FR2020_6e3db locks = new FR2020_6e3db();
            foreach (LockCandidate candidate in candidates)
            {
                oL2020_6e3db license = candidate.License;
                byte[] signature = license.gyp(candidate.FeatureName);
                if (signature == null)
                {
                    throw new LicenseIntegrityException();
                }
                string signatureHex = HexUtils.ToHexString(signature);
                sY2020_6e3db featureLock = new sY2020_6e3db(license.ActivationKey, vpn(), vpo(), candidate.FeatureName, signatureHex);
                locks.vpe(featureLock);
            }
            return locks;
        }

        /// <summary>
        /// With bLocalOnly false this throws ArgumentException unless the inhibiting appSetting is
        /// true. After that check, the flag has no further effect.
        /// </summary>
        [Obsolete]
        IFeatureRuntimeData ILicenseSession.GetFeatureRuntimeData(string sFeature, bool bLocalOnly)
        {
            NlsApisDeprecation.CheckForDistributedLicense(bLocalOnly);
            return GetFeatureRuntimeData(sFeature);
        }

        public IFeatureRuntimeData GetFeatureRuntimeData(string sFeature)
        {
            return licenseManager.ftj(SessionState.mlz, sFeature);
        }

        bool ILicenseSession.EnsureFeatureLocked(string sFeatureName, bool bThrowOnFailure)
        {
            return EnsureFeaturesLocked(new string[] { sFeatureName }, 1u, bThrowOnFailure);
        }

        bool ILicenseSession.EnsureFeatureLocked(string sFeatureName, uint usageCount, bool bThrowOnFailure)
        {
            return EnsureFeaturesLocked(new string[] { sFeatureName }, usageCount, bThrowOnFailure);
        }

        bool ILicenseSession.EnsureFeaturesLocked(string[] featureNames, bool bThrowOnFailure)
        {
            return EnsureFeaturesLocked(featureNames, 1u, bThrowOnFailure);
        }

        /// <summary>
        /// Names that IsFeatureLocked reports as locked are dropped, and only the rest go to
        /// LockFeatures. The result is true exactly when LockFeatures returns a non-null array.
        /// </summary>
        public bool EnsureFeaturesLocked(string[] featureNames, uint usageCount, bool bThrowOnFailure)
        {
            VerifySession();
            ArrayBuilder unlockedFeatures = new ArrayBuilder();
            foreach (string featureName in featureNames)
            {
                if (!IsFeatureLocked(featureName))
                {
                    unlockedFeatures.Add(featureName);
                }
            }
            string[] featuresToLock = (string[])unlockedFeatures.GetArray(typeof(string));
            return LockFeatures(featuresToLock, usageCount, bThrowOnFailure) != null;
        }

        /// <summary>
        /// Clears the session's lock list and commits it inside one yfb scope, the same scope
        /// Unlock uses.
        /// </summary>
        public void UnlockAllFeatures()
        {
            VerifySession();
            using (lockStore.yfb())
            {
                SessionState.mlu.Clear();
                CommitLocks();
            }
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Releases one use of an existing lock. Example: a lock with wgc 2 drops to 1 and stays
        /// listed, while one at 1 drops to 0 and is removed. An absent lock or a count already at
        /// zero throws before anything changes. CommitLocks runs only after a successful decrement.
        /// </summary>
        internal void Unlock(string featureName, string licenseKey, uint useCount)
        {
            using (lockStore.yfb())
            {
                sY2020_6e3db featureLock = FindLock(featureName, licenseKey);
                if (featureLock == null)
                {
                    throw new InvalidOperationException("Fatal: Feature " + featureName + " was not locked in license " + licenseKey);
                }
                if (featureLock.wgc == 0u)
                {
                    throw new GenException("Fatal: oFeatureLock.Count = 0");
                }
                featureLock.wgc--;
                if (featureLock.wgc == 0u)
                {
                    SessionState.mlu.Remove(featureLock);
                }
                CommitLocks();
            }
        }

        private sY2020_6e3db FindLock(string featureName, string licenseKey)
        {
            using (lockStore.yfa())
            {
                return SessionState.ktg(featureName, licenseKey);
            }
        }

        private static byte[] Concat(byte[] first, byte[] second)
        {
            byte[] result = new byte[first.Length + second.Length];
            Array.Copy(first, 0, result, 0, first.Length);
            Array.Copy(second, 0, result, first.Length, second.Length);
            return result;
        }

        /// <summary>
        /// The body runs through SLMRuntimeRedirect.ExecuteMethod under a fixed identifier with no
        /// arguments. NoInlining stops the JIT from folding the method into its callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CommitLocks()
        {
            object[] args = new object[0];
            SLMRuntimeRedirect.ExecuteMethod(this, "7a1e8ec393fb458bb0da8384becbbee8", "", args, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void VerifySession()
        {
            object[] args = new object[0];
            SLMRuntimeRedirect.ExecuteMethod(this, "88750f1a18ce48a2b0d4e296331a3e6d", "", args, null, null);
        }

        /// <summary>
        /// Null vendor data, or vendor data whose hqm, hqn or hqo string is not initialized, throws
        /// a bare ArgumentException. The opening time is local time from DateTime.Now. Registration
        /// comes before SetSessionState, so a failed registration leaves the session inactive.
        /// </summary>
        private void Open(Ug2020_6e3db vendorData)
        {
            if (vendorData == null)
            {
                throw new ArgumentException();
            }
            if (!StringUtil.IsStringInitialized(vendorData.hqm) || !StringUtil.IsStringInitialized(vendorData.hqn) || !StringUtil.IsStringInitialized(vendorData.hqo))
            {
                throw new ArgumentException();
            }
            int processId = ProcessUtil.CurrentProcessId;
            string processName = ProcessUtil.GetExeName();
            string userName = Environment.UserName;
            string sessionId = NewSessionId();
            FO2020_6e3db state = new FO2020_6e3db(sessionId, vendorData, DateTime.Now, processId, processName, userName, Environment.MachineName);
            lockStore.Register(state);
            SetSessionState(state);
            isOpen = true;
        }

        private static string NewSessionId()
        {
            return Fx2020_6e3db.gee();
        }

        private void CloseSession()
        {
            Close();
        }

        /// <summary>
        /// Locks on the session object itself. The method returns at once when no state is set, so
        /// Close and Dispose can be repeated. The license manager is told through ftn first. A
        /// failure while unregistering is swallowed, so the state is still cleared.
        /// </summary>
        private void Close()
        {
            lock (this)
            {
                if (!IsActive)
                {
                    return;
                }
                licenseManager.ftn(this);
                try
                {
                    lockStore.Unregister(SessionId);
                }
                catch
                {
                }
                SetSessionState(null);
                isOpen = false;
            }
        }

        /// <summary>
        /// Activity follows SessionState, not the isOpen flag.
        /// </summary>
        private bool IsActive
        {
            get
            {
                return SessionState != null;
            }
        }

        /// <summary>
        /// The foreach casts each license that fus returns to oL2020_6e3db, so an element of
        /// another type throws InvalidCastException.
        /// </summary>
        private List<string> GetActivationKeys()
        {
            oo2020_6e3db[] licenses = licenseManager.fus(SessionState.mlz, su2020_6e3db.st2020_6e3db.ges);
            List<string> activationKeys = new List<string>();
            foreach (oL2020_6e3db license in licenses)
            {
                activationKeys.Add(license.ActivationKey);
            }
            return activationKeys;
        }

        private IFeatureLock CreateFeatureLock(sY2020_6e3db featureLock)
        {
            return new sv2020_6e3db(featureLock, this);
        }

        public IFeatureLock[] LockFeatureSet(string[] featureNames, uint useCount, bool bThrowOnFailure)
        {
            return LockFeatures(featureNames, useCount, bThrowOnFailure);
        }

        public bool IsSessionValid()
        {
            return IsValid();
        }

        public string GetProductName()
        {
            return ProductName;
        }

        /// <summary>
        /// Holds one planned draw: the entry, the feature and how many uses to take from that
        /// entry's yax license, which CanLock asks through gyn.
        /// </summary>
        private class LockCandidate
        {
            private readonly su2020_6e3db.ss2020_6e3db entry;
            private readonly string featureName;
            private readonly uint useCount;

            internal LockCandidate(su2020_6e3db.ss2020_6e3db licenseEntry, string name, uint count)
            {
                useCount = count;
                entry = licenseEntry;
                featureName = name;
            }

            public oL2020_6e3db License
            {
                get
                {
                    return entry.yax;
                }
            }

            public string FeatureName
            {
                get
                {
                    return featureName;
                }
            }

            public bool CanLock()
            {
                return License.gyn(FeatureName, useCount);
            }
        }

        private class LockTable
        {
            private readonly HybridDictionary locks = new HybridDictionary();
        }

        /// <summary>
        /// PlanLocks consumes the returned entries in order, so that order decides which licenses
        /// are drawn first.
        /// </summary>
        internal delegate su2020_6e3db.ss2020_6e3db[] LicenseResolver(string featureName);
    }
}
