using System;
using System.Threading;
using System.Runtime.InteropServices;
using Microsoft.Licensing;

namespace Microsoft.Licensing.Utils {
    /// <summary>
    /// Base class for objects with serialized access like Mutex and EventWaitHandle
    /// </summary>
    abstract class SyncCacheObject : SyncCacheObjectBase, System.IDisposable {
        /// <summary>
        /// The cross-process lock is a named global mutex. The named event signals other processes
        /// that the cached data must be reread.
        /// </summary>
        bool m_fLocked;
        bool m_fWrite;
        TimeSpan m_dataCacheTimeout;
        NamedMutex m_sharedMutex;
        NamedEvent m_modifyNotifyEvent;
        RegisteredWaitHandle m_waitHandle;
        string m_strSync;
        long m_refCount;

        /// <summary>
        /// Each holder must call Dispose once, and handles are released only when the count reaches
        /// zero.
        /// </summary>
        internal void IncreaseReferenceCount() {
            Interlocked.Increment(ref m_refCount);
        }

        /// <summary>
        /// Dispose the resource. Call to this function need to pair with constructor's call.
        /// </summary>
        public void Dispose() {
            long lRefCount = Interlocked.Decrement(ref m_refCount);
            if (lRefCount > 0) {
                return;
            }

            SyncCacheObject obj = this;
            Monitor.Enter(obj);
            try {
                // Each handle is detached from its field before it is closed, so that a concurrent
                // callback sees null and stops re-registering.
                RegisteredWaitHandle hWait = m_waitHandle;
                m_waitHandle = null;
                if (hWait != null) {
                    // Passing the event to Unregister makes that event be signaled once the wait
                    // is gone.
                    hWait.Unregister(m_modifyNotifyEvent);
                    hWait = null;
                }

                NamedEvent hEvent = m_modifyNotifyEvent;
                m_modifyNotifyEvent = null;
                if (hEvent != null) {
                    hEvent.Close();
                    hEvent = null;
                }

                NamedMutex nm = m_sharedMutex;
                m_sharedMutex = null;
                if (nm != null) {
                    nm.Close();
                    nm = null;
                }

                m_strSync = string.Empty;
            }
            finally {
                Monitor.Exit(obj);
            }
        }

        /// <summary>
        /// Create a stream to read from the data file
        /// </summary>
        public SyncCacheObjectStream StartReadCache() {
            CheckInitialized();
            return new SyncCacheObjectStream(this, false); // false for read access
        }

        /// <summary>
        /// Create a stream to write to the data file
        /// </summary>
        public SyncCacheObjectStream StartWriteCache() {
            CheckInitialized();
            return new SyncCacheObjectStream(this, true); // true for write access
        }

        /// <summary>
        /// Create a stream to read/write access to the data file
        /// </summary>
        public SyncCacheObjectStream StartReadWriteCache(CacheAccess access) {
            CheckInitialized();
            SyncCacheObjectStream stream = SyncCacheObjectStream.Create(this, access);
            return stream;
        }

        /// <summary>
        /// The mutex is taken first, then the monitor, and a fresh cache is loaded. Returns false,
        /// releasing the lock again, if the object is already locked, so the lock is not re-entrant
        /// by design.
        /// </summary>
        public bool Lock(bool bWrite) {
            CheckInitialized();

            bool fRet = false;
            try {
                // Lock the protected objects
                try {
                    LockData();
                }
                catch (Exception ex) {
                    Log.Write(LogSeverity.Error, "Failed to lock mutex {0}, {1}", m_sharedMutex.Name, ex);
                    throw;
                }

                if (m_fLocked) {
                    return false;
                }

                // check if data changed. if so, update cached data
                try {
                    EnsureDataRead();
                }
                catch (Exception ex) {
                    Log.Write(LogSeverity.Error, "Data Read failed, {0}", ex.Message);
                    throw;
                }

                // Mark the object as "Locked"
                m_fLocked = true;
                m_fWrite = bWrite;
                fRet = true;
                return true;
            }
            finally {
                // Any failure or early return releases both locks that LockData acquired.
                if (!fRet) {
                    UnlockData();
                }
            }
        }

        /// <summary>
        /// After a write, other processes are signaled and the local cache is dropped before the
        /// locks are released, so the next Lock rereads the data.
        /// </summary>
        public bool Unlock() {
            CheckInitialized();

            if (!m_fLocked) {
                return false;
            }
            m_fLocked = false;

            // Any write done on the object?
            if (m_fWrite) {
                m_modifyNotifyEvent.Signal();
                ClearCached();
            }

            UnlockData();
            return true;
        }

        /// <summary>
        /// Initialize the object
        /// </summary>
        /// <param name="strSync">object sync name</param>
        /// <param name="dataCacheTimeout">inter-process cache timeout</param>
        protected void InitializeSyncCacheObject(string strSync, TimeSpan dataCacheTimeout) {
            if(StringUtil.IsNullOrEmpty(strSync)) {
                throw new GenException(new ArgumentNullException(), "Invalid null parameter {{A103F205-10F7-430e-AD11-B5D3E1569016}}");
            }
            this.m_strSync = strSync;
            m_dataCacheTimeout = dataCacheTimeout;
            // The "Global\" prefix makes the names visible across sessions, so all processes using
            // the same strSync share one mutex and one event.
            m_sharedMutex = new NamedMutex(false, "Global\\_SDM_Protect_" + strSync);
            // The event is created manual-reset, so a signal stays set until the callback resets
            // it.
            m_modifyNotifyEvent = new NamedEvent(false, true, "Global\\_SDM_Modify_" + strSync);

            RegisterToWaitModifyEvent();
        }

        /// <summary>
        /// Start the waiting-for-change-by-other-process procedure
        /// </summary>
        void RegisterToWaitModifyEvent() {
            // Fires once, either on a signal or when dataCacheTimeout expires. Both clear the
            // cache, so the timeout bounds how stale the cached data can get.
            m_waitHandle = ThreadPool.RegisterWaitForSingleObject(m_modifyNotifyEvent,
                new WaitOrTimerCallback(CachedDataModifiedCallback), this, m_dataCacheTimeout, true);
        }

        /// <summary>
        /// Check if the data need to be read from persistent data files
        /// </summary>
        void EnsureDataRead() {
            if (!IsDataCached) {
                ReadData();
            }
        }

        /// <summary>
        /// This callback is called when another process pulses the m_modifyNotifyEvent
        /// </summary>
        void CachedDataModifiedCallback(object sender, bool timedout) {
            SyncCacheObject obj = this;
            Monitor.Enter(obj);
            try {
                // Runs for a timeout as well as a signal, and re-registers only while the object
                // is not disposed.
                ClearCached();
                if (m_modifyNotifyEvent != null) {
                    // Sleep 1 ms to make sure other threads wake up
                    // If not sleep, the modify pulse will immediately unlock
                    // the callback and the current thread can clear the modified state
                    // before other waiting threads wake up and check
                    Thread.Sleep(1);
                    m_modifyNotifyEvent.Reset();

                    // Register the event again
                    RegisterToWaitModifyEvent();
                }
            }
            finally {
                Monitor.Exit(obj);
            }
        }

        /// <summary>
        /// Acquire lock to all objects and data access
        /// </summary>
        void LockData() {
            // An abandoned mutex is still owned by this thread, so it is logged and the method
            // proceeds. Other failures reach the caller, and the monitor is not taken.
            try {
                // Lock over the mutex
                if (!m_sharedMutex.WaitOne()) {
                    throw new GenException("Failed to lock mutex {0}, Err={1}", m_sharedMutex.Name, Marshal.GetLastWin32Error());
                }
            }
            catch (AbandonedMutexException ex) {
                Log.Write(ex);
            }

            // The monitor is taken after the mutex, and UnlockData releases them in reverse order.
            Monitor.Enter(this);
        }

        /// <summary>
        /// Release lock on objects and data
        /// </summary>
        void UnlockData() {
            Monitor.Exit(this);
            // ReleaseMutex throws if the calling thread does not own the mutex.
            if (!m_sharedMutex.ReleaseMutex()) {
                throw new GenException("Failed to release mutex {0}, Err={1}", m_sharedMutex.Name, Marshal.GetLastWin32Error());
            }
        }

        /// <summary>
        /// Clear all cached data
        /// </summary>
        protected abstract void ClearCached();

        /// <summary>
        /// If the cached data is up-to-data
        /// </summary>
        protected abstract bool IsDataCached {
            get;
        }

        /// <summary>
        /// Read data from data cache into memory
        /// </summary>
        protected abstract void ReadData();

        /// <summary>
        /// Check if the object has been initialized
        /// </summary>
        void CheckInitialized() {
            // Set by InitializeSyncCacheObject and cleared by Dispose, so use after disposal fails
            // here.
            if (!StringUtil.IsStringInitialized(m_strSync)) {
                throw new InvalidOperationException("Not initialized");
            }
        }
    }
}
