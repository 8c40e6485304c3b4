/*
 * Holds a session's state record and exposes its fields as read-only properties. Each public
 * property calls CheckAccess before it reads the record. Subclasses replace the record through
 * SetSessionState, where null means no session is open.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Microsoft.Licensing
{
    internal class LicenseSessionData : ILicenseSessionData
    {
        private FO2020_6e3db sessionState;

        /// <summary>
        /// Starts with no state; LicenseSession installs a record when it opens.
        /// </summary>
        internal LicenseSessionData()
        {
            sessionState = null;
        }

        internal LicenseSessionData(FO2020_6e3db state)
        {
            sessionState = state;
        }

        public string SessionId
        {
            get
            {
                CheckAccess();
                return sessionState.mlv;
            }
        }

        public string VendorName
        {
            get
            {
                CheckAccess();
                return sessionState.mlw;
            }
        }

        public DateTime OpenTime
        {
            get
            {
                CheckAccess();
                return sessionState.mma;
            }
        }

        public int ProcessId
        {
            get
            {
                CheckAccess();
                return sessionState.mmb;
            }
        }

        public string UserName
        {
            get
            {
                CheckAccess();
                return sessionState.mmd;
            }
        }

        public string MachineName
        {
            get
            {
                CheckAccess();
                return sessionState.mme;
            }
        }

        public string ProcessName
        {
            get
            {
                CheckAccess();
                return sessionState.mmc;
            }
        }

        /// <summary>
        /// Each read maps the state's mlu list through Fh2020_6e3db.wjv into sJ2020_6e3db wrappers
        /// and returns a new array. Changing that array does not change the session's list.
        /// </summary>
        public IFeatureLockData[] LockedFeatures
        {
            get
            {
                CheckAccess();
                return new List<IFeatureLockData>(Fh2020_6e3db.wjv<sY2020_6e3db, IFeatureLockData>(sessionState.mlu, featureLock => new sJ2020_6e3db(featureLock))).ToArray();
            }
        }

        protected void SetSessionState(FO2020_6e3db state)
        {
            sessionState = state;
        }

        protected FO2020_6e3db SessionState
        {
            get
            {
                return sessionState;
            }
        }

        /// <summary>
        /// The body runs through SLMRuntimeRedirect.ExecuteMethod under a fixed identifier with no
        /// arguments. NoInlining keeps it a separate call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckAccess()
        {
            object[] args = new object[0];
            SLMRuntimeRedirect.ExecuteMethod(this, "ff254d9598ea4ccfb5e6ef44a6c8469c", "", args, null, null);
        }
    }
}
