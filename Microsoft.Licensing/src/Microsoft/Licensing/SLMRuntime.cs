/*
 * SLMRuntime is a COM-visible front for a LicenseStoreEngine: its ISLMRuntime and DistributorHooks
 * members forward to the engine's PermutationImplementation. An engine is either created for one
 * instance and disposed with it, or shared through a static Hashtable keyed by assembly and
 * guarded by a lock on typeof(SLMRuntime). Shared engines stay alive until DisposeAllCached runs;
 * the static constructor ties that method to domain unload and process exit, and it disposes
 * engines in three groups so that permutation-assembly engines go last. ExecuteMethod routes a
 * late-bound call through the cached runtime of the calling assembly to its ExecutionEngine.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices; 
using Microsoft.Licensing.Utils;
using System.Reflection;
using System.Collections.Generic;
using System.Collections;
using System.Security.Principal;
using System.Threading;
using Norrovo.Engine.Execution.Internal;
using Norrovo.Distributor.Internal;

namespace Microsoft.Licensing
{
	/// <summary>
	/// Implementation of the SLMRuntime operations. 
	/// </summary>
    [ComVisible(true)]
    [Guid("0E936BFB-E54F-42e9-A166-2D1537F96097")]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class SLMRuntime : ISLMRuntime, System.IDisposable, DistributorHooks
    {
        #region Life cycle management
        /// <summary>
        /// The engine this instance fronts. On the cached path it is shared with every other cached
        /// runtime for the same assembly; otherwise this instance owns it.
        /// </summary>
        private readonly LicenseStoreEngine   m_licensedAssembly;
        /// <summary>
        /// True only for uncached instances, so Dispose never tears down an engine that other
        /// cached runtimes still use.
        /// </summary>
        private readonly bool                 m_bShouldDisposeLApp;

        /// <summary>
        /// Maps an Assembly to its shared LicenseStoreEngine. Every read, write and enumeration
        /// takes the typeof(SLMRuntime) lock.
        /// </summary>
        private static readonly Hashtable s_Cache = new Hashtable();

        /// <summary>
        /// Registers the same handler for DomainUnload and ProcessExit. If both events fire, the
        /// second call finds the cache already cleared and disposes nothing.
        /// </summary>
        static SLMRuntime()
        {
            AppDomain.CurrentDomain.DomainUnload += new EventHandler(CurrentDomain_ProcessExit);
            AppDomain.CurrentDomain.ProcessExit  += new EventHandler(CurrentDomain_ProcessExit);
        }

        #region Constructors

        /// <summary>
        /// NoInlining keeps this constructor in its own frame, so Assembly.GetCallingAssembly
        /// returns the assembly that wrote new SLMRuntime(...) and not one further up the stack.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SLMRuntime(string permutationShortId)
            : this(permutationShortId, Assembly.GetCallingAssembly(), false)
        {
            // Checks that the id is TextTruncation.MaxLength hex digits. This body runs after the
            // chained constructor has already built the uncached engine.
            SLMRuntimeFactory.ValidatePermutationShortId(permutationShortId);
        }

        /// <summary>
        /// The 'backdoor' constructor
        /// </summary>
        /// <param name="permutationShortId">Permutation Id, or null to resolve it from the assembly</param>
        /// <param name="associatedAssembly">Assembly serviced by the runtime</param>
        /// <param name="fCached">If true, the state is shared per associated assembly</param>
        internal SLMRuntime(string permutationShortId, Assembly associatedAssembly, bool fCached)
        {
            if (associatedAssembly == null)
            {
                throw new ArgumentNullException("associatedAssembly");
            }

			// Only logs the case; construction continues with this library's own assembly as the
			// serviced one.
			if (associatedAssembly == typeof(SLMRuntime).Assembly)
			{
				Log.Write(LogSeverity.Error, "Runtime created referring to self as associatedAssembly");
			}

            // The cached path reuses an existing engine for the assembly; an id passed in must
            // match the one that engine serves.
            m_licensedAssembly = fCached 
                                 ? CachedFor(associatedAssembly, permutationShortId)
                                 : new LicenseStoreEngine(associatedAssembly, permutationShortId);


            if (!fCached)
            {
                Log.Write(LogSeverity.Verbose, "Creating uncached SLMRuntime Id {0} for {1}", permutationShortId, associatedAssembly);
                // The Uncached Instance will dispose its LApp object.
                m_bShouldDisposeLApp = true;
            }
            else
            {
                // A shared engine may have been created earlier by another caller with a different
                // id, so the requested id is checked against the engine's own.
                UnInitialize2(permutationShortId);
            }
        }

        /// <summary>
        /// Returns the engine already cached for the assembly, or creates and caches one.
        /// permutationShortId only matters on the first call for an assembly; later calls get that
        /// first engine whatever id they pass.
        /// </summary>
        private static LicenseStoreEngine CachedFor(Assembly associatedAssembly, string permutationShortId)
        {
            LicenseStoreEngine licensedAssembly;

            Type lockType = typeof(SLMRuntime);
            // Lookup and creation both happen under the lock, so two threads asking for the same
            // assembly end up with one engine and Add never meets a duplicate key.
            Monitor.Enter(lockType);
            try
            {
                object obj = s_Cache[associatedAssembly];
                licensedAssembly = (LicenseStoreEngine)obj;
                if (licensedAssembly == null)
                {
                    licensedAssembly = new LicenseStoreEngine(associatedAssembly, permutationShortId);
                    s_Cache.Add(associatedAssembly, licensedAssembly);
                }
            }
            finally
            {
                Monitor.Exit(lockType);
            }
            return licensedAssembly;
        }

        private void UnInitialize2(string permutationShortId)
        {
            m_licensedAssembly.VerifyPermutationShortId(permutationShortId);
        }

        /// <summary>
        /// Disposes the engine only when this instance owns it. Cached engines stay in s_Cache
        /// until DisposeAllCached.
        /// </summary>
        public void Dispose()
        {
            if (m_bShouldDisposeLApp && m_licensedAssembly != null)
            {
                m_licensedAssembly.Dispose();
            }
        }


        #endregion Constructors

        #region Appdomain transient functions

        private static void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {
            DisposeAllCached();
        }

        /// <summary>
        /// Takes a snapshot of the cache into three lists under the lock, then disposes outside it
        /// in this order: non-SLM assemblies, internal SLM assemblies, a cache clear, then
        /// permutation assemblies. A final check under the lock reports engines that were cached
        /// again during shutdown.
        /// </summary>
        internal static void DisposeAllCached()
        {
            // Segregate list based on assembly kind
            List<LicenseStoreEngine> innerAppDomain      = new List<LicenseStoreEngine>();
            List<LicenseStoreEngine> slmAssembly         = new List<LicenseStoreEngine>();
            List<LicenseStoreEngine> permutationAssembly = new List<LicenseStoreEngine>();

            Type lockType = typeof(SLMRuntime);
            Monitor.Enter(lockType);
            try
            {
                foreach (DictionaryEntry de in s_Cache)
                {
                    Assembly           a   = (Assembly)de.Key;
                    LicenseStoreEngine lad = (LicenseStoreEngine)de.Value;

                    bool slmAsm = ReflectionUtil0.IsInternalSLMAssembly(a);

                    // A permutation engine needs both the name prefix and the internal-assembly
                    // test. An assembly with the prefix that fails the test falls through to
                    // innerAppDomain.
                    if (a.FullName.StartsWith("Microsoft.Licensing.Permutation") & slmAsm)
                    {
                        permutationAssembly.Add(lad);
                    }
                    else if (slmAsm)
                    {
                        slmAssembly.Add(lad);
                    }
                    else
                    {
                        innerAppDomain.Add(lad);
                    }
                } // foreach
            } 
            finally
            {
                Monitor.Exit(lockType);
            }

            // Disposal runs from the snapshot lists after the lock is released, so the Hashtable
            // is not being enumerated while engines are disposed.
            foreach (LicenseStoreEngine lad in innerAppDomain)
            {
                DisposeNow(lad);
            }

            foreach (LicenseStoreEngine lad in slmAssembly)
            {
                DisposeNow(lad);
            }

            Type lockType2 = typeof(SLMRuntime);
            Monitor.Enter(lockType2);
            try
            {
                // The cache is cleared before the permutation engines are disposed, so anything
                // that calls CachedFor during their disposal shows up in the count checked below.
                s_Cache.Clear();
            }
            finally
            {
                Monitor.Exit(lockType2);
            }

            foreach (LicenseStoreEngine lad in permutationAssembly)
            {
                DisposeNow(lad);
            }

            Type lockType3 = typeof(SLMRuntime);
            Monitor.Enter(lockType3);
            try
            {
                // A non-zero count means engines were created while permutation engines were being
                // disposed. They are logged, then dropped by Clear without being disposed.
                if (s_Cache.Count != 0)
                {
                    Log.Write
                        (
                            LogSeverity.Error,
                            "{0} dependent PermutationServices Objects reactivated during shutdown",
                            s_Cache.Count
                        );
                }
                s_Cache.Clear();
            }
            finally
            {
                Monitor.Exit(lockType3);
            }
        }

        /// <summary>
        /// Logs and swallows the exception, so one failing engine does not stop the rest of the
        /// shutdown sequence.
        /// </summary>
        private static void DisposeNow(LicenseStoreEngine lad)
        {
            try
            {
                lad.Dispose();
            }
            catch (Exception e)
            {
                Log.Write(e);

            }

        }

        #endregion Appdomain transient functions

        #endregion Life cycle management

        #region ISLMRuntime implementation

        /// <see cref="ISLMRuntime.LicenseStores"/>
        public ISLMLicenseStores LicenseStores
        {
            // This and the members below forward to internalRuntime, which is read from the engine
            // on each access and never stored here.
            get { return internalRuntime.LicenseStores; }
        }

        /// <see cref="ISLMRuntime.Licenses"/>
        public ISLMLicenses Licenses
        {
            get { return internalRuntime.Licenses; }
        }

        /// <see cref="ISLMRuntime.Activation"/>
        public ISLMActivation Activation
        {
            get { return internalRuntime.Activation; }
        }

        /// <see cref="ISLMRuntime.Customizations"/>
        public ISLMCustomizations Customizations
        {
            get { return internalRuntime.Customizations; }
        }

        /// <see cref="ISLMRuntime.Status"/>
        public ISLMStatus Status
        {
            get { return internalRuntime.Status; }
        }
        
        /// <see cref="ISLMRuntime.ExecutionEngine"/>
        public IExecutionEngine ExecutionEngine
        {
            get { return internalRuntime.ExecutionEngine; }
        }
        
        /// <see cref="ISLMRuntime.VendorName"/>
        public string VendorName
        {
            get { return internalRuntime.VendorName; }
        }

        /// <see cref="ISLMRuntime.Session"/>
        public ILicenseSession Session
        {
            get { return internalRuntime.SessionManagement.Session; }
        }

        public bool IsSessionOpen
        {
            get { return internalRuntime.SessionManagement.IsSessionOpen; }
        }

        /// <see cref="ISLMRuntime.OpenSession(string, string)"/>
        public void OpenSession(string product, string version)
        {   
            internalRuntime.SessionManagement.OpenSession(product, version);
        }

        /// <see cref="ISLMRuntime.OpenSession(string,string,LicenseSessionEvent)" />
        public void OpenSession(string product, string version, LicenseSessionEvent invalidateHandler)
        {
            // invalidateHandler is not passed on, so this overload behaves exactly like the
            // two-argument one.
            this.OpenSession(product, version);
        }

        /// <see cref="ISLMRuntime.CloseSession()"/>
        public void CloseSession()
        {
            internalRuntime.SessionManagement.CloseSession();
        }

        /// <summary>
        /// This engine is either owned or shared depending on how the instance was constructed;
        /// callers cannot tell which.
        /// </summary>
        private ISLMRuntimeImpl internalRuntime
        {
            get { return m_licensedAssembly.PermutationImplementation; }
        }
        #endregion ISLMRuntime implementation

        #region Late bound methods implementation

        // Note: Must NOT be inlined or reflection will not work.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object ExecuteMethod
            (
                object obj,
                string SVMMethodId,
                string _assemblyId,
                object[] args,
                Type[] genericTypeParams,
                Type[] genericMethodParams
            )
        {
            // Wraps the target object, arguments and generic type arguments so the execution
            // engine can read them through IExecutionEngineParams.
            InvocationContext paramsReader = new InvocationContext
                (
                    obj,
                    args,
                    genericTypeParams,
                    genericMethodParams
                );

            // Because of NoInlining, this is the assembly whose code called ExecuteMethod. It
            // selects the cached runtime and is passed on as the declaring assembly.
            Assembly declaringAssembly = Assembly.GetCallingAssembly();

            object retVal = InternalExecuteMethod
                (
                    declaringAssembly, SVMMethodId, paramsReader
                );
            return retVal;
        }

        public static object InternalExecuteMethod
            (
                Assembly declaringAssembly, 
                string SVMMethodId,
                IExecutionEngineParams paramsReader
            )
        {
            if (declaringAssembly == null)
            {
                throw new ArgumentNullException("declaringAssembly");
            }

            using
                (
                    ISLMRuntime rt =
                        SLMRuntimeFactory.CachedForProtectedAssembly(declaringAssembly)
                )
            {
                // Disposing this cached runtime does not dispose its shared engine, so repeated
                // late-bound calls from one assembly reuse a single engine.
                return rt.ExecutionEngine.ExecuteMethod
                        (
                            declaringAssembly,
                            SVMMethodId,
                            paramsReader
                        );
            }
        }
        #endregion Late bound methods implementation

        #region DistributorHooks members

            /// <see cref="DistributorHooks.GetDistributorLicenses"/>
            byte[][] DistributorHooks.GetDistributorLicenses(InternalVendorProductVersion InternalVendorProductVersion)
            {
                // Each DistributorHooks member is implemented explicitly and forwards to
                // internalDistributorHooks, so callers must cast the runtime to DistributorHooks
                // to reach them.
                return internalDistributorHooks.GetDistributorLicenses(InternalVendorProductVersion);
            }

            /// <see cref="DistributorHooks.ExtractVendorProductVersionOrDefault"/>
            InternalVendorProductVersion DistributorHooks.ExtractVendorProductVersionOrDefault(Assembly assembly)
            {
                return internalDistributorHooks.ExtractVendorProductVersionOrDefault(assembly);
            }

            /// <see cref="DistributorHooks.IsProtected"/>
            bool DistributorHooks.IsProtected(Assembly assembly)
            {
                return internalDistributorHooks.IsProtected(assembly);
            }

            /// <see cref="DistributorHooks.TryUse"/>
            bool DistributorHooks.TryUse(uint usageCountToApply, string featureName, InternalVendorProductVersion InternalVendorProductVersion)
            {
                return internalDistributorHooks.TryUse(usageCountToApply, featureName, InternalVendorProductVersion);
            }

            /// <see cref="DistributorHooks.FetchMachineStoreId"/>
            string DistributorHooks.FetchMachineStoreId()
            {
                return internalDistributorHooks.FetchMachineStoreId();
            }

            /// <see cref="DistributorHooks.FetchSessionId"/>
            string DistributorHooks.FetchSessionId()
            {
                return internalDistributorHooks.FetchSessionId();
            }
            private DistributorHooks internalDistributorHooks
            {
                // Runtime cast of the permutation implementation. It throws InvalidCastException
                // if that object does not also implement DistributorHooks.
                get { return (DistributorHooks)(object)internalRuntime; }
            }
            #endregion DistributorHooks members
        }
    }
