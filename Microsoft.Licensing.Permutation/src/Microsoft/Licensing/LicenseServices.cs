/*
 * Provides license store access, license reading and installing, status queries, activation
 * objects and license sessions for the protected code. The constructor parses data embedded in a
 * resource, builds a license data reader from it, connects a LiveStatus and then builds the store
 * collection, which shares the reader, the live status and the store provider. Store lookups pass
 * through the store collection and then through ObsolatizeLicenseStores under the instance lock
 * before they are returned. Open sessions are kept in _sessionsList under lock(this), and Session
 * treats the first entry as the current session. OpenSession(Assembly) reads the protected header,
 * imports distribution licenses, opens the session and runs the execution licensing checks.
 * Dispose tears down the common traits, the sessions, the store collection and the live status, in
 * that order.
 */
using System;
using System.IO;
using System.Collections;
using Microsoft.Licensing.Utils.Logging;
using System.Reflection;
using Microsoft.Licensing.Utils;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.Licensing.UI;
using Norrovo.Runtime.Core.Settings;

namespace Microsoft.Licensing
{
    /// <summary>
    /// The SLM class is the main SLM object.  It provides deployment,
    /// activation and reporting methods.
    /// </summary>
    partial class LicenseServices : ISLMLicenseStores,
                                        ISLMLicenses,
                                        ISLMStatus,
                                        ISLMActivation,
                                        ISLMSessionManagement,
                                        IDisposable
    {
        /// <summary>
        /// Logger for this type, created first in the constructor so the other setup steps can use
        /// it.
        /// </summary>
        private readonly ILog _log;

        /// <summary>
        /// Supplied by the constructor and used for the store provider, the customization flag and
        /// the application handler callbacks. DisposeCommonTraits sets it to null, so any member
        /// that dereferences it after Dispose, such as CustomizationsEnabled, throws
        /// NullReferenceException.
        /// </summary>
        private LifeCycle _commonTraits;

        /// <summary>
        /// Created and connected in the constructor and shared with the store collection and with
        /// every session opened here. Dispose sets it to null, and CheckRepository reports that as
        /// ObjectDisposedException.
        /// </summary>
        private LiveStatus _liveStatus;

        /// <summary>
        /// Holds the license stores, built over the shared reader and live status. Set to null on
        /// Dispose.
        /// </summary>
        private LicenseStoreCollection _licenseStoreCollection;

        /// <summary>
        /// Built from the ReaderData part of the embedded data. Licenses opened from bytes, stored
        /// licenses and LiveStatusCollection all use this one instance.
        /// </summary>
        private LicenseDataReader _memoryLicenseDataReader;

        /// <summary>
        /// Parsed from the embedded resource during construction. If parsing fails the constructor
        /// throws, so a constructed object always holds a value here. It supplies the vendor name,
        /// the activation servers and the reader data.
        /// </summary>
        private SLMData _slmData;

        /// <summary>
        /// Set to true only at the end of a successful OpenSession(Assembly). Once it is set, every
        /// later call of that method returns before doing any work.
        /// </summary>
        private bool _suppressOpeningSessionEnabled;

        /// <summary>
        /// Header read from the protected assembly by PrepareAssemblyData. It stays null until the
        /// first OpenSession(Assembly), and InternalAssemblyData returns null until then.
        /// </summary>
        private ProtectedAssemblyHeader _internalAssemblyHeader;

        /// <summary>
        /// Computed in PrepareAssemblyData. When true, header verification is turned off in
        /// ReadAssemblyData, and the vendor check in the session setup is skipped.
        /// </summary>
        private bool _permutationHyperGraphMode;

        // open license sessions
        private readonly ArrayList _sessionsList = new ArrayList();

        public LicenseServices(LifeCycle commonTraits)
        {
            _log = LogManager.GetLogger(typeof(LicenseServices));

            _commonTraits = commonTraits;

            // Must run before InitializeLicenseDataReader, which reads _slmData.ReaderData. If the
            // resource cannot be read, an ApplicationException is thrown and no instance is
            // created.
            InitializeSLMDataFromResource();

            InitializeLicenseDataReader();

            // One store provider from the LifeCycle is given to both the live status and the store
            // collection, so both see the same stores.
            LicenseStoreProvider storeProvider = _commonTraits.StoreProvider;
            _liveStatus = new LiveStatus(storeProvider);
            // Connect is called before the store collection is built, and the collection receives
            // this already connected live status.
            _liveStatus.Connect();
            _licenseStoreCollection = new LicenseStoreCollection(_memoryLicenseDataReader, _liveStatus, _commonTraits, storeProvider);

            _log.Debug("LicenseServices.ctor called.");
        }

        public ILicenseStore[] ListLicenseStores(bool forceRefresh)
        {
            // Unlike the other store accessors, this returns the stores without passing them
            // through ObsolatizeLicenseStores. forceRefresh is passed through to the collection
            // unchanged.
            ILicenseStore[] licenseStores = _licenseStoreCollection.GetLicenseStores(forceRefresh);
            return licenseStores;
        }

        /// <summary>
        /// <see cref="ISLMLicenseStores"/>
        /// </summary>
        public ILicenseStore[] LocalLicenseStores
        {
            get
            {
                ILicenseStore[] licenseStores = _licenseStoreCollection.GetLocalLicenseStores();
                // The array is passed to ObsolatizeLicenseStores under the instance lock before it
                // is returned, so callers get the processed stores.
                ObsolatizeLicenseStores(licenseStores);
                return licenseStores;
            }
        }

        /// <summary>
        /// <see cref="ISLMLicenseStores"/>
        /// </summary>
        public ILicenseStore GetLicenseStore(string sStoreId)
        {
            ILicenseStore licenseStore = _licenseStoreCollection.GetLicenseStore(sStoreId);
            // The collection returns null for an unknown id. Only a store that was found is
            // wrapped in a one-element array and processed.
            if (licenseStore != null)
            {
                ObsolatizeLicenseStores(new ILicenseStore[] {licenseStore});
            }
            return licenseStore;
        }

        /// <summary>
        /// <see cref="ISLMLicenseStores"/>
        /// </summary>
        public ILicenseStore[] GetLicenseStores(LicenseStoreType enStoreType)
        {
            ILicenseStore[] result = _licenseStoreCollection.GetLicenseStores(enStoreType);
            ObsolatizeLicenseStores(result);
            return result;
        }

        /// <summary>
        /// <see cref="ISLMLicenseStores"/>
        /// </summary>
        public bool IsSameStoreId(LicenseStoreType enStoreType, string sStoreId1, string sStoreId2)
        {
            // Compares only the two id strings for the given store type. No store is looked up, so
            // the ids need not name stores that exist.
            return LicenseStoreIdComparer.StoreIdsAreEqual(enStoreType, sStoreId1, sStoreId2);
        }

        private ILicenseStore GetLicenseStoreForTypeOrNull(LicenseStoreType storeType)
        {
            var all = GetLicenseStores(storeType);
            return GetLicenseStoreIfSingle(all);
        }

        /// <summary>
        /// Returns null both when no store of the type exists and when several do. For example, two
        /// Machine stores make MachineStore return null.
        /// </summary>
        private static ILicenseStore GetLicenseStoreIfSingle(ILicenseStore[] all)
        {
            if (all.Length == 1)
            {
                return all[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// This returns the license store that is not bound to a specific user account.
        /// <see cref="ISLMLicenseStores"/>
        /// </summary>
        public ILicenseStore BindingNeutralStore
        {
            get
            {
                // The binding-neutral store is the single store of type UserRoaming.
                return GetLicenseStoreForTypeOrNull(LicenseStoreType.UserRoaming);
            }
        }

        /// <summary>
        /// <see cref="ISLMLicenseStores"/>
        /// </summary>
        public ILicenseStore MachineStore
        {
            get
            {
                return GetLicenseStoreForTypeOrNull(LicenseStoreType.Machine);
            }
        }

        /// <summary>
        /// Returns a license store whose contents are transient and will not be saved after
        /// the application ends.
        /// <see cref="ISLMLicenseStores"/>
        /// </summary>
        public ILicenseStore MemoryStore
        {
            get
            {
                return GetLicenseStoreForTypeOrNull(LicenseStoreType.Memory);
            }
        }

        /// <summary>
        /// <see cref="ISLMLicenseStores"/>
        /// </summary>
        public void SetDisabledStoreTypes(LicenseStoreType[] storeTypesToDisable)
        {
            _licenseStoreCollection.SetDisabledStoreTypes(storeTypesToDisable);
        }

        /// <summary>
        /// <see cref="ISLMLicenseStores"/>
        /// </summary>
        public bool IsStoreTypeEnabled(LicenseStoreType storeType)
        {
            return _licenseStoreCollection.IsStoreTypeEnabled(storeType);
        }

        #region ISLMLicenses Members

        /// <summary>
        /// <see cref="ISLMLicenseStores"/>
        /// </summary>
        public ILicense ReadLicense(Stream oStream)
        {
            // Reads the whole stream into a byte array and then follows the same path as the file
            // and byte-array overloads.
            byte[] licenseData = LicenseStreamReader.ReadAll(oStream);
            return OpenLicense(licenseData);
        }

        /// <summary>
        /// Read license from file
        /// </summary>
        /// <param name="sFileName">license file</param>
        /// <returns>license definition</returns>
        public ILicense OpenLicense(string sFileName)
        {
            byte[] licenseData = FileUtil.ReadFile(sFileName);
            return OpenLicense(licenseData);
        }

        /// <summary>
        /// Open activated license
        /// </summary>
        /// <param name="LicenseData">license</param>
        /// <returns>license definition</returns>
        public ILicense OpenLicense(byte[] LicenseData)
        {
            // Only parses the bytes into a license object with the shared reader. Nothing is
            // installed into any store.
            return OpenHardDate(LicenseData);
        }

        /// <summary>
        /// Install license
        /// </summary>
        /// <param name="oLicense">license</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InstallLicense(ILicense oLicense)
        {
            // The license is packed into an argument array and dispatched through
            // SLMRuntimeRedirect.ExecuteMethod under a fixed identifier. NoInlining keeps this
            // method as its own call frame.
            object[] arguments = new object[] { oLicense };
            SLMRuntimeRedirect.ExecuteMethod(this, "ede9620ede1445088d83f4c5e7f41bba", "", arguments, null, null);
        }
        #endregion

        #region ISLMStatus Members

        [Obsolete]
        ILicenseCollection ISLMLicenses.GetLicenses(bool bLocalOnly)
        {
            // The flag is only passed to VerifyIfLocalWasSpecified. The query itself runs as the
            // two-argument overload.
            ActivationModeUtil.VerifyIfLocalWasSpecified(bLocalOnly);
            return GetLicenses();
        }

        /// <summary>
        /// <see cref="ISLMLicenses"/>
        /// </summary>
        public ILicenseCollection GetLicenses()
        {
            // Empty product and version put no limit on those fields. The vendor is left empty as
            // well, because no product is given.
            return GetLicenses(string.Empty, string.Empty);
        }

        [Obsolete]
        public ILicenseCollection GetLicenses(string sProduct, string sVersion, bool bLocalOnly)
        {
            ActivationModeUtil.VerifyIfLocalWasSpecified(bLocalOnly);
            return GetLicenses(sProduct, sVersion);
        }

        /// <summary>
        /// Gets all licenses for specified product
        /// </summary>
        /// <param name="sProduct">product</param>
        /// <param name="sVersion">version</param>
        /// <returns>licenses</returns>
        public ILicenseCollection GetLicenses(string sProduct, string sVersion)
        {
            // The vendor filter is set to the embedded vendor name only when a product is given.
            // For example, GetLicenses("", "") builds ProductInfo("", "", ""), while
            // GetLicenses("Editor", "2.0") restricts the vendor as well.
            string sVendor = StringUtil.IsStringInitialized(sProduct) ? WizardVendorDescription : string.Empty;
            ProductInfo productInfoFilter = new ProductInfo(sVendor, sProduct, sVersion);

            // Perpetual is 3, meaning Regular plus Invalid, so this list also holds invalid
            // licenses. The feature queries use Regular alone.
            var products = InternalQueryLicenses(productInfoFilter, FulfillmentTypes.Perpetual);

            ILicense[] licenses = (ILicense[]) ArrayBuilder.ChangeArrayType(products, typeof(ILicense));

            return new LicenseCollection(licenses);
        }

        /// <summary>
        /// Searches for a license by its license key
        /// </summary>
        /// <param name="sLicenseKey">license key</param>
        /// <returns>found license definition</returns>
        public ILicense GetLicense(string sLicenseKey)
        {
            // Scans LocalLicenseStores, which are already processed by ObsolatizeLicenseStores.
            // ActivationKey is compared with exact, case-sensitive string equality. The first
            // match wins, and null is returned when nothing matches.
            foreach (ILicenseStore store in this.LocalLicenseStores)
            {
                foreach (ILicense license in store.InstalledLicenses)
                {
                    if (license.ActivationKey == sLicenseKey)
                    {
                        return license;
                    }
                }
            }

            return null;
        }

        [Obsolete]
        ILicenseSessionData[] ISLMStatus.QuerySessions(string productFilter, string versionFilter, bool bLocalOnly)
        {
            ActivationModeUtil.VerifyIfLocalWasSpecified(bLocalOnly);
            return QuerySessions(productFilter, versionFilter);
        }

        /// <summary>
        /// Returns information about other sessions currently open on the, machine
        /// </summary>
        /// <param name="productFilter">optional product filter</param>
        /// <param name="versionFilter">optional version filter</param>
        /// <returns>session information</returns>
        public ILicenseSessionData[] QuerySessions(string productFilter, string versionFilter)
        {
            ArrayBuilder arrayBuilder = new ArrayBuilder();

            // Filters the live session messages. An empty or null filter matches every message,
            // and comparisons ignore case. For example, the filter "editor" matches a message
            // whose ProductName is "Editor".
            foreach (SessionMessage message in _liveStatus.Messages)
            {
                bool productMatches = (!StringUtil.IsStringInitialized(productFilter)) ||
                                        StringUtil.CompareIgnoreCase(message.ProductName, productFilter);

                if (productMatches)
                {
                    bool productVersionMatches = (!StringUtil.IsStringInitialized(versionFilter)) ||
                                                    StringUtil.CompareIgnoreCase(message.ProductVersion, versionFilter);

                    if (productVersionMatches)
                    {
                        arrayBuilder.Add(new LicenseSessionData(message));
                    }
                }
            }

            return (ILicenseSessionData[])
                        arrayBuilder.GetArray(typeof(ILicenseSessionData));
        }

        [Obsolete]
        public IFeatureRuntimeData[] QueryFeaturesRuntimeData(string sProductFilter, string sVersionFilter, bool bLocalOnly)
        {
            ActivationModeUtil.VerifyIfLocalWasSpecified(bLocalOnly);
            return QueryFeaturesRuntimeData(sProductFilter, sVersionFilter);
        }

        /// <summary>
        /// Returns information about licensed features on the machine
        /// </summary>
        /// <param name="sProductFilter">optional product filter</param>
        /// <param name="sVersionFilter">optional version filter</param>
        /// <returns>status information</returns>
        public IFeatureRuntimeData[] QueryFeaturesRuntimeData(string sProductFilter, string sVersionFilter)
        {
            // BuildProductInfo always adds the embedded vendor name, so only that vendor's
            // features are returned.
            ProductInfo productInfo = BuildProductInfo(sProductFilter, sVersionFilter);
            // An empty feature filter yields one merged entry for each distinct feature name.
            return InternalGetFeaturesRuntimeData(productInfo, string.Empty);
        }

        [Obsolete]
        IFeatureRuntimeData ISLMStatus.GetFeatureRuntimeData(string sProductName, string sVersion, string sFeature, bool bLocalOnly)
        {
            ActivationModeUtil.VerifyIfLocalWasSpecified(bLocalOnly);
            return GetFeatureRuntimeData(sProductName, sVersion, sFeature);
        }

        /// <summary>
        /// Returns information about licensed features on the machine
        /// </summary>
        /// <param name="sProductName">product name</param>
        /// <param name="sVersion">product version</param>
        /// <param name="sFeature">requested feature</param>
        /// <returns>status information</returns>
        public IFeatureRuntimeData GetFeatureRuntimeData(string sProductName, string sVersion, string sFeature)
        {
            ProductInfo productInfo = BuildProductInfo(sProductName, sVersion);
            IFeatureRuntimeData featuresRuntimeData = InternalGetFeatureRuntimeData(productInfo, sFeature);
            return featuresRuntimeData;
        }

        /// <summary>
        /// With a named featureFilter the result holds at most one entry, because entries are keyed
        /// by feature name ignoring case. With an empty filter and two or more features, it throws
        /// GenException instead of choosing one.
        /// </summary>
        internal IFeatureRuntimeData InternalGetFeatureRuntimeData(ProductInfo productInfoFilter, string featureFilter)
        {
            var result = InternalGetFeaturesRuntimeData(productInfoFilter, featureFilter);

            if (result.Length == 0)
            {
                return null;
            }

            if (result.Length != 1)
            {
                throw new GenException("Fatal: got more than 1 result");
            }

            return result[0];
        }

        internal IFeatureRuntimeData[] InternalGetFeaturesRuntimeData(ProductInfo productInfoFilter, string featureFilter)
        {
            // The keys ignore case, so "Print" and "print" from different licenses are merged into
            // one entry.
            Hashtable temp = ContainersUtil.CreateCaseInsensitiveHashtable();

            _log.DebugFormat("LicenseServices.InternalGetFeaturesRuntimeData - querying {0}", productInfoFilter);

            // Regular is 1, so the Invalid, Transient and Distribution bits are not requested.
            var products = InternalQueryLicenses(productInfoFilter, FulfillmentTypes.Regular);

            foreach (var product in products)
            {
                foreach (IFeature feature in product.Features)
                {
                    string sFeatureName = feature.Name;

                    if (StringUtil.IsStringInitialized(featureFilter) &&
                        !StringUtil.CompareIgnoreCase(featureFilter, sFeatureName))
                    {
                        continue;
                    }

                    // The first runtime data found for a name is stored as it is. Later matches
                    // are added into that same object by SumUp, so the stored object is changed in
                    // place. For example, two licenses with Execute leave the first one's data
                    // holding both totals.
                    ProductLicenseFeatureEx availableFeature = (ProductLicenseFeatureEx)product.GetFeatureRuntimeData(sFeatureName);
                    ProductLicenseFeatureEx previous = (ProductLicenseFeatureEx)temp[sFeatureName];

                    if (previous == null)
                    {
                        temp[sFeatureName] = availableFeature;
                        continue;
                    }

                    previous.SumUp(availableFeature);
                }
            }

            // The order of the result follows hashtable enumeration and is not tied to license
            // order.
            IFeatureRuntimeData[] features = (IFeatureRuntimeData[]) ArrayBuilder.CreateArray(temp.Values,
                typeof(IFeatureRuntimeData),
                null);

            return features;
        }

        #endregion

        #region ISLMActivation Members

        public string[] ActivationServers
        {
            get
            {
                // The test setting, when present, replaces the embedded list and is split on ';'.
                // The embedded value is split on ',' by SplitActivationServers.
                string testActivationServers = GlobalSettingsManager.Instance.ReadSetting(NORROVOSettingsConstants.TEST_ACTIVATION_SERVERS);
                if (testActivationServers != null)
                {
                    return testActivationServers.Split(new char[] { ';' });
                }
                return SplitActivationServers(_slmData.ActivationServers);
            }
        }

        /// <summary>
        /// Returns a product license request builder for a particular activation key
        /// </summary>
        /// <param name="activationKey">activation key</param>
        /// <returns>license request builder</returns>
        public ILicenseRequestBuilder GetLicenseRequestBuilder(string activationKey)
        {
            return CreateProductNeutralLicenseRequestBuilder(activationKey);
        }

        /// <summary>
        /// Creates a product license request builder for a particular activation key,
        /// product name and product version.
        /// 
        /// The returned instance is not thread safe.
        /// </summary>
        /// <param name="activationKey">activation key</param>
        /// <param name="productName">product name</param>
        /// <param name="productVersion">product version</param>
        /// <returns>product license request builder</returns>
        public ILicenseRequestBuilder CreateLicenseRequestBuilder(string activationKey,
                                                                        string productName,
                                                                        string productVersion)
        {
            // A null or empty key, product name or version is rejected with an ArgumentException
            // that has no message.
            if (StringUtil.IsNullOrEmpty(activationKey))
            {
                throw new ArgumentException();
            }

            if (StringUtil.IsNullOrEmpty(productName) ||
                StringUtil.IsNullOrEmpty(productVersion))
            {
                throw new ArgumentException();
            }

            return new LicenseRequestBuilder(activationKey,
                                                    productName,
                                                    productVersion,
                                                    this);
        }

        /// <summary>
        /// Creates a product neutral license request builder for a particular activation 
        /// key under a specified product version. 
        /// 
        /// The returned instance is not thread safe.
        /// </summary>
        /// <param name="activationKey">activation key</param>
        /// <param name="version">product version</param>
        /// <param name="deviceLabel">device label</param>
        /// <returns>product neutral license request builder</returns>
        public ILicenseRequestBuilder CreateProductNeutralLicenseRequestBuilderForVersion(string activationKey,
                                                                                                Version version,
                                                                                                string deviceLabel)
        {
            if (StringUtil.IsNullOrEmpty(activationKey) ||
                version == null)
            {
                throw new ArgumentException();
            }

            // The lambda captures version, so the request reports that version as the application
            // version.
            var legacyRequest = new LegacyRequest
                                                   {
                                                       AppVersionProvider = () => version
                                                   };

            // Null product name and version make the builder product neutral. The device label is
            // applied after construction.
            LicenseRequestBuilder builder = new LicenseRequestBuilder(legacyRequest, activationKey, null, null, this);
            builder.SetDeviceLabel(deviceLabel);

            return builder;
        }

        /// <summary>
        /// Creates a product neutral license request builder for a particular activation key.
        /// The product name is assumed to be wildcard
        /// 
        /// The returned instance is not thread safe.
        /// </summary>
        /// <param name="activationKey">activation key</param>
        /// <returns>product neutral license request builder</returns>
        public ILicenseRequestBuilder CreateProductNeutralLicenseRequestBuilder(string activationKey)
        {
            if (StringUtil.IsNullOrEmpty(activationKey))
            {
                throw new ArgumentException();
            }

            // Null product name and version make the builder product neutral. This differs from
            // the internal overload below, which passes them on.
            return new LicenseRequestBuilder(activationKey, null, null, this);
        }

        /// <summary>
        /// Requires only the activation key. Product name and version may be null and are passed
        /// through to the builder unchecked.
        /// </summary>
        internal ILicenseRequestBuilder CreateProductNeutralLicenseRequestBuilder(string activationKey,
                                                                            string productName, 
                                                                            string productVersion)
        {
            if (StringUtil.IsNullOrEmpty(activationKey))
            {
                throw new ArgumentException();
            }

            return new LicenseRequestBuilder(activationKey, productName, productVersion, this);
        }

        /// <summary>
        /// Opens the generated license request file
        /// </summary>
        /// <param name="sFileName">file name</param>
        /// <returns>license request instance</returns>
        public ILicenseRequest OpenLicenseRequest(string sFileName)
        {
            // The whole file is read into memory before parsing.
            LegacyRequest legacyRequest = new LegacyRequest();
            legacyRequest.ReadFromBytes(File.ReadAllBytes(sFileName));
            return new LicenseRequest(legacyRequest);
        }

        public ILicenseRequest OpenLicenseRequest(byte[] requestData)
        {
            Version dummyVersion;
            // The parsed application version is thrown away.
            return OpenLicenseRequest(requestData, out dummyVersion);
        }

        public ILicenseRequest OpenLicenseRequest(byte[] requestData, out Version version)
        {
            var legacyRequest = new LegacyRequest(requestData);
            // The version comes from the parsed request, so it is set only if the constructor did
            // not throw.
            version = legacyRequest.AppVersion;
            return new LicenseRequest(legacyRequest);
        }

        public ILicenseRequest ReadLicenseRequest(Stream oStream)
        {
            LegacyRequest legacyRequest = new LegacyRequest();
            legacyRequest.ReadFromStream(oStream);
            return new LicenseRequest(legacyRequest);
        }

        public ILicenseRequest OpenLicenseRequestString(string sLicenseRequestString)
        {
            LegacyRequest legacyRequest = new LegacyRequest(sLicenseRequestString);
            return new LicenseRequest(legacyRequest);
        }

        public IActivationClient CreateActivationClient(string productName, string productVersion, IWin32Window parentWindow)
        {
            return new ActivationClient(this, productName, productVersion, parentWindow);
        }

        public IActivationClient CreateActivationClient(string productName, string productVersion)
        {
            // Passes a null parent window.
            return CreateActivationClient(productName, productVersion, null);
        }

        public IActivationClient CreateActivationClientFor(string productName, string productVersion)
        {
            // The "For" variants reject an empty name or version. The plain variants pass the
            // values through unchecked.
            if (StringUtil.IsNullOrEmpty(productName) || StringUtil.IsNullOrEmpty(productVersion))
            {
                throw new ArgumentException();
            }
            return new ActivationClient(this, productName, productVersion, null);
        }

        public IActivationClient CreateProductNeutralActivationClient()
        {
            // Null name, version and window make the client product neutral.
            return new ActivationClient(this, null, null, null);
        }

        public IActivationWizard CreateActivationDialog(string productName, string productVersion)
        {
            return new ActivationWizardDialog(productName, productVersion, this);
        }

        public IActivationWizard CreateActivationDialogFor(string productName, string productVersion)
        {
            if (StringUtil.IsNullOrEmpty(productName) || StringUtil.IsNullOrEmpty(productVersion))
            {
                throw new ArgumentException();
            }
            return new ActivationWizardDialog(productName, productVersion, this);
        }

        public IActivationWizard CreateProductNeutralActivationDialog()
        {
            // Null name and version make the wizard product neutral.
            return new ActivationWizardDialog(null, null, this);
        }

        public IActivationKey OpenActivationKey(string key)
        {
            return new ActivationKey(key);
        }
        #endregion

        internal static LicenseServices CreateCustomSLM(Assembly caller)
        {
            // Builds a LifeCycle with a null first argument, the caller assembly, and a
            // customization callback that does nothing.
            return new LicenseServices(new LifeCycle(null, caller, SetupNothingFurther));
        }

        private static void SetupNothingFurther(ISLMCustomizations customizations)
        {
            // nothing to do
        }

        internal void RemoveSession(ILicenseSession session)
        {
            // Uses the same lock as the code that adds sessions and reads Session, so removal
            // cannot interleave with them.
            lock (this)
            {
                _sessionsList.Remove(session);
            }
        }

        /// <summary>
        /// Each read builds a new collection over the shared reader.
        /// </summary>
        internal LiveStatusCollection LiveStatusCollection { get { return new LiveStatusCollection(_memoryLicenseDataReader); } }

        internal LicenseDataReader LicenseDataReader
        {
            get { return _memoryLicenseDataReader; }
        }

        internal ProtectedAssemblyHeader InternalAssemblyHeader { get { return _internalAssemblyHeader; } }

        internal InternalAssemblyData InternalAssemblyData
        {
            get
            {
                // Returns null until PrepareAssemblyData has stored a header.
                if (_internalAssemblyHeader == null)
                {
                    return null;
                }
                return _internalAssemblyHeader.AssemblyData;
            }
        }

        internal void OpenSession(Assembly sourceAssembly)
        {
            // Locks the source assembly first and then this instance. Code that takes both locks
            // must keep this order.
            lock (sourceAssembly)
            {
                lock (this)
                {
                    if (_suppressOpeningSessionEnabled)
                    {
                        return;
                    }
                    
                    // Suppression is off at this point, so any session already open throws
                    // NotLicensedException. That includes one opened earlier through
                    // OpenSession(name, version).
                    if (IsSessionOpen && !_suppressOpeningSessionEnabled)
                    {
                        throw new NotLicensedException("c672bc84-be7e-4bef-a89f-7dc90a00c8af: Session already open, please do not open sessions prior to executing protected code");
                    }

                    if (IsSessionOpen)
                    {
                        return;
                    }

                    // The header must be read before ImportDistributionLicenses and SetupNORROVO,
                    // because both depend on the vendor and permutation mode that
                    // PrepareAssemblyData sets.
                    _internalAssemblyHeader = PrepareAssemblyData(sourceAssembly);
                    // A failure to import distribution licenses is only logged, and setup
                    // continues without them.
                    try
                    {
                        ImportDistributionLicenses(sourceAssembly);
                    }
                    catch (Exception ex)
                    {
                        Log.Write(ex);
                    }
                    
                    // Uses the header stored a few lines above. It opens either a permutation
                    // session or a session for the header's product.
                    SetupNORROVO(InternalAssemblyHeader, sourceAssembly);
                }

                // The execution checks run outside lock(this) but still inside the assembly lock.
                // Internal assemblies skip them.
                if (!ReflectionUtil0.IsInternalSLMAssembly(sourceAssembly))
                {
                    try
                    {
                        SetupLicensingForAssemblyExecution(sourceAssembly);
                    }
                    catch (TemporaryConditionNotLicensedException ex)
                    {
                        // try close the session, and re-throw
                        CloseSession();
                        // The session opened above is closed first, so a later call can try again.
                        throw ex;
                    }
                }
                // Reached only when setup returns normally. After a
                // TemporaryConditionNotLicensedException the session is closed and this flag stays
                // false, so a later call retries.
                _suppressOpeningSessionEnabled = true; 
            }
        }

        public bool IsSessionOpen
        {
            get
            {
                // Any exception from reading Session is logged and treated as no open session.
                try
                {
                    ILicenseSession session = Session;
                    return session != null;
                }
                catch (Exception ex)
                {
                    Log.Write(ex);
                    return false;
                }
            }
        }

        public ILicenseSession Session
        {
            get
            {
                lock (this)
                {
                    // Only the first session in the list is treated as current.
                    if (_sessionsList.Count > 0)
                    {
                        return (ILicenseSession)_sessionsList[0];
                    }
                }
                return null;
            }
        }

        public void OpenSession(string sProductName, string sProductVersion)
        {
            SetupSessionForProduct(null, sProductName, sProductVersion);
        }

        public void OpenSession(string sProductName, string sProductVersion, LicenseSessionEvent pfInvalidateHandler)
        {
            OpenSession(sProductName, sProductVersion);
        }

        private void SetupSessionForProduct(ProtectedAssemblyHeader assemblyHeader, string productName, string productVersion)
        {
            // Throws when any session is already open, so only one session is set up at a time.
            if (IsSessionOpen)
            {
                throw new GenException("Session already open");
            }

            // When a header is given, its product info is used, and the name and version arguments
            // are ignored.
            ProductInfo productInfo = BuildProductInfo(assemblyHeader, productName, productVersion);
            OpenSessionForProduct(productInfo);
        }

        private void OpenSessionForProduct(ProductInfo productInfo)
        {
            if (_log.IsInfoEnabled)
            {
                _log.InfoFormat("LicenseServices.OpenSessionForProduct '{0}'", productInfo);
            }

            lock (this)
            {
                // CheckRepository throws ObjectDisposedException after Dispose. The live status is
                // refreshed before the new session receives it.
                CheckRepository();
                _liveStatus.Refresh();
                LicenseSession session = new LicenseSession(productInfo, this, _liveStatus);
                _sessionsList.Add(session);
            }
        }

        public void CloseSession()
        {
            // Only the current, first-listed session is disposed.
            ILicenseSession session = Session;
            if (session != null)
            {
                ((IDisposable)session).Dispose();
            }
        }

        internal SLMData SLMData
        {
            get { return _slmData; }
        }

        internal bool PermutationHyperGraphMode
        {
            get
            {
                return _permutationHyperGraphMode;
            }
        }

        internal string[] DefaultActivationServers
        {
            // Unlike ActivationServers, this ignores the test setting and always uses the embedded
            // list.
            get { return SplitActivationServers(_slmData.ActivationServers); }
        }

        private static string[] SplitActivationServers(string value)
        {
            if (!StringUtil.IsStringInitialized(value))
            {
                // An uninitialized value comes back as a one-element array holding that same
                // value. "a,b" becomes ["a", "b"], and entries are not trimmed, so "a, b" gives "
                // b".
                return new string[] { value };
            }

            return value.Split(new char[] { ',' });
        }

        internal LiveStatus InternalLiveStatus { get { return _liveStatus; } }

        private void InitializeSLMDataFromResource()
        {
            try
            {
                byte[] data = ResourcesUtil.GetResource(RuntimeAssembly.Current, "Microsoft.Licensing._HD.resources", true);
                SLMData slmData = new SLMData();
                slmData.ReadFromBytes(data);
                _slmData = slmData;
            }
            catch (Exception ex)
            {
                Log.Write(ex);
                // The original exception is logged, and then a separate ApplicationException with
                // a fixed id is logged and thrown without it as inner exception.
                ApplicationException error = new ApplicationException("0FD3E8F1-E79D-4007-B1E4-F3D72A77AF54");
                Log.Write(error);
                throw error;
            }
        }

        private void InitializeLicenseDataReader()
        {
            // Depends on _slmData, so it must run after InitializeSLMDataFromResource.
            _memoryLicenseDataReader = new LicenseDataReader(_slmData.ReaderData);
        }

        private void CloseAllSessions()
        {
            ArrayList sessions;
            lock (this)
            {
                // The copy is taken under the lock. Disposing sessions can then change
                // _sessionsList, for example through RemoveSession, without breaking this loop.
                sessions = new ArrayList(_sessionsList);
            }

            foreach (ILicenseSession session in sessions)
            {
                // Errors from one session are swallowed, so every session in the snapshot is still
                // disposed.
                try
                {
                    ((IDisposable)session).Dispose();
                }
                catch
                {
                }
            }
        }

        public void Dispose()
        {
            // Each helper sets its field to null before disposing it, so a second Dispose skips
            // objects that are already gone.
            DisposeCommonTraits();
            CloseAllSessions();
            DisposeLicenseStoreCollection();
            DisposeLiveStatus();
        }

        private void DisposeLicenseStoreCollection()
        {
            LicenseStoreCollection licenseStoreCollection = _licenseStoreCollection;
            _licenseStoreCollection = null;
            if (licenseStoreCollection != null)
            {
                licenseStoreCollection.Dispose();
            }
        }

        private void DisposeLiveStatus()
        {
            LiveStatus liveStatus = _liveStatus;
            _liveStatus = null;
            if (liveStatus != null)
            {
                liveStatus.Dispose();
            }
        }

        private void DisposeCommonTraits()
        {
            LifeCycle commonTraits = _commonTraits;
            _commonTraits = null;
            if (commonTraits != null)
            {
                commonTraits.Dispose();
            }
        }

        private void ObsolatizeLicenseStores(ILicenseStore[] licenseStores)
        {
            // Serializes store processing with the other users of the instance lock.
            lock (this)
            {
                InternalObsolatizeLicenseStores(licenseStores);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InternalObsolatizeLicenseStores(ILicenseStore[] licenseStores)
        {
            // The stores are dispatched through SLMRuntimeRedirect.ExecuteMethod under a fixed
            // identifier. NoInlining keeps this method as its own call frame.
            object[] arguments = new object[] { licenseStores };
            SLMRuntimeRedirect.ExecuteMethod(this, "35f1881fc3124851b6e2eb50872bdda8", "", arguments, null, null);
        }

        public bool CustomizationsEnabled
        {
            get
            {
                // Throws NullReferenceException after Dispose, because _commonTraits is then null.
                return _commonTraits.CustomizationsEnabled;
            }
        }

        /// <summary>
        /// FindLicense, LoadLicense, AddLicense and ListLocalLicenseStores are aliases that forward
        /// directly to GetLicense, OpenLicense, InstallLicense and LocalLicenseStores.
        /// </summary>
        public ILicense FindLicense(string sLicenseKey)
        {
            return GetLicense(sLicenseKey);
        }

        public ILicense LoadLicense(string sFileName)
        {
            return OpenLicense(sFileName);
        }

        public void AddLicense(ILicense oLicense)
        {
            InstallLicense(oLicense);
        }

        public ILicenseStore[] ListLocalLicenseStores()
        {
            return LocalLicenseStores;
        }
    }
}
