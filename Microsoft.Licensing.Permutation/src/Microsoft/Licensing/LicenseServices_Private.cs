/*
 * Implements the checks that OpenSession(Assembly) runs for a protected assembly, and the license
 * filtering and ranking those checks use. The assembly header is read and validated, and the
 * permutation mode is fixed before the header is verified. A session is then opened for the
 * header's product or for an undefined product. For non-internal assemblies, licenses are looked
 * up, expired ones may be renewed, and the no-license handler runs until a valid license exists or
 * execution is canceled. Executables also pass use-limitation checks on the Execute feature.
 * Nested types carry renewal lookup results, ranked feature candidates, a process-wide memory of
 * expiry warnings, and the fulfillment flags used to filter licenses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Licensing.UI;
using Microsoft.Licensing.Utils;
using Norrovo.Runtime.Core.Settings;
using Norrovo.Runtime.Internal;
using Norrovo.Distributor.Internal;

namespace Microsoft.Licensing
{
	partial class LicenseServices
	{
        /// <summary>
        /// Event id written when an executable's run is canceled. The id below is written when an
        /// executable ends for lack of a license.
        /// </summary>
        private const uint TerminatedAssemblyExecutionEventId = 2090;

        private const uint TerminatedAssemblyLicenseEventId = 2091;

        private void SetupLicensingForAssemblyExecution(Assembly callingAssembly)
        {
            Log.Write(LogSeverity.Debug, "LicenseServices.SetupLicensingForAssemblyExecution '{0}'", this.InternalAssemblyName);

            // first of all, check if this is an exe. We assume presence of an entry point
            // means we have an executable
            bool executingUserAssembly = IsUserAssemblyForAssemblyExecution(callingAssembly);

            try
            {
                // Requires PrepareAssemblyData to have run, which OpenSession(Assembly) does
                // first.
                ProductInfo productInfo = this.InternalAssemblyData.ProductInfo;

                var results = LookupLicenses(productInfo);

                var inhibitionSettings = "Norrovo.Renewal.InhibitAutoRenew";
                // The per-product setting key has the form
                // "Norrovo.Renewal.InhibitAutoRenew.<name>|<version>" and is checked before the
                // global setting. Either one prevents automatic renewal.
                var assemblyAutoRenewalInhibitionSetting = inhibitionSettings + "." + productInfo.ProductName + "|" + productInfo.ProductVersion;
                // If either the product-specific or the global setting is true,
                // TryHandleExpiredLicenses is skipped completely. Results are re-queried only when
                // at least one renewal attempt finished without throwing.
                if (GlobalSettingsManager.Instance.ReadBooleanSetting(assemblyAutoRenewalInhibitionSetting))
                {
                    Log.Write(LogSeverity.Information, "Inhibiting AutoRenewal of licenses due to setting {0}", assemblyAutoRenewalInhibitionSetting);
                }
                else if (GlobalSettingsManager.Instance.ReadBooleanSetting(inhibitionSettings))
                {
                    Log.Write(LogSeverity.Information, "Inhibiting AutoRenewal of licenses due to setting {0}", inhibitionSettings);
                }
                else if (TryHandleExpiredLicenses(results))
                {
                    // licenses were renewed while trying to access them so re-query
                    results = LookupLicenses(productInfo);
                }

                bool noLicenseHandlerExecuted = false;
                // Each pass re-queries the licenses. The loop ends only when a valid license
                // appears or ExecuteNoLicenseHandler throws ExecutionCanceledException.
                while (!results.HasValidLicense)
                {
                    ExecuteNoLicenseHandler(NORROVONoLicenseStatus.NoLicenseForProduct);
                    noLicenseHandlerExecuted = true;
                    results = LookupLicenses(productInfo);
                }

                // The expiry warning is skipped when a no-license handler ran during this call.
                if (!noLicenseHandlerExecuted)
                {
                    warnExpiringLicensesIfNeeded(results);
                }

                // gather usage only for exe files
                if (executingUserAssembly)
                {
                    // check restriction requests
                    //
                    UseLimitations limitationResult;
                    // Asks for one use of the Execute feature and loops until no limitation
                    // remains. The concurrent bit is tested before the total bit. If neither is
                    // set, for example because a custom handler returned another value, it falls
                    // back to NoLicenseForProduct.
                    while (!this.CheckUseLimitations(true /* query */, 1, "Execute", productInfo, out limitationResult))
                    {
                        if ((limitationResult & UseLimitations.ConcurrentUsageLimitationExceeded) != 0)
                        {
                            ExecuteNoLicenseHandler(NORROVONoLicenseStatus.ConcurrentUsageLimitationExceeded);
                        }
                        else if ((limitationResult & UseLimitations.TotalUsageLimitationExceeded) != 0)
                        {
                            ExecuteNoLicenseHandler(NORROVONoLicenseStatus.TotalUsageLimitationExceeded);
                        }
                        else
                        {
                            ExecuteNoLicenseHandler(NORROVONoLicenseStatus.NoLicenseForProduct);
                        }
                    }
                }
            }
            catch (TemporaryConditionNotLicensedException)
            {
                // do not log the event. Note that TemporaryConditionNotLicensedException is
                // derived from NotLicensedException!!!
                throw;
            }
            catch (ExecutionCanceledException)
            {
                // if it was a executable, this is a termination
                // cause.
                if (executingUserAssembly)
                {
                    // Only executables write a termination event, and the cancellation is rethrown
                    // unchanged.
                    LicensingEventLog.WriteTerminated(TerminatedAssemblyExecutionEventId);
                }
                throw;
            }
            catch (RuntimeShieldException)
            {
                // Header failures pass through unchanged, so the catch-all below does not wrap
                // them.
                throw;
            }
            catch (NotLicensedException nle)
            {
                // if it was a executable, this is a termination
                // cause
                if (executingUserAssembly)
                {
                    // The warning is logged for both executables and libraries, but only
                    // executables record an event.
                    LicensingEventLog.WriteTerminated(TerminatedAssemblyLicenseEventId);
                }
                Log.Write(LogSeverity.Warning, nle);
                throw;
            }
            catch (GenException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception is wrapped in GenException with the same message, so callers
                // see only the exception types listed above.
                throw new GenException(ex, ex.Message);
            }
            // Reached only when every check passed.
            Log.Write(LogSeverity.Debug, "LicenseServices.SetupLicensingForAssemblyExecution done with " + this.InternalAssemblyName);
        }

        private static bool IsUserAssemblyForAssemblyExecution(Assembly callingAssembly)
        {
            try
            {
                switch (GetAssemblyType(callingAssembly))
                {
                    case AssemblyUtil.AssemblyType.Executable:
                        return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        private static AssemblyUtil.AssemblyType GetAssemblyType(Assembly assembly)
        {
            // A non-null entry point marks an executable. Any other assembly counts as a library.
            if (assembly.EntryPoint != null)
            {
                return AssemblyUtil.AssemblyType.Executable;
            }
            return AssemblyUtil.AssemblyType.Library;
        }

        private ProtectedAssemblyHeader ReadAssemblyData(Assembly sourceAssembly)
        {
            try
            {
                // Verification is turned off in permutation mode, so PrepareAssemblyData must set
                // that mode before calling here.
                bool verifyHeader = !_permutationHyperGraphMode;
                return ProtectedAssemblyHeaderReader.Read(sourceAssembly, verifyHeader, this);
            }
            catch (Exception ex)
            {
                // Every read failure, including verification failures, becomes a
                // RuntimeShieldException with the cause kept as the inner exception.
                throw new RuntimeShieldException(string.Format("Failed reading protected assembly header: {0}", ex.Message), ex);
            }
        }

        private ProtectedAssemblyHeader PrepareAssemblyData(Assembly sourceAssembly)
        {
            _log.DebugFormat("LicenseServices.PrepareAssemblyData for assembly {0}", sourceAssembly);

            // The first pass uses only the assembly and the embedded vendor, because the header is
            // not read yet. The second pass below adds the header's own vendor.
            _permutationHyperGraphMode = ReflectionUtil0.IsInternalSLMAssembly(sourceAssembly) ||
                                          WizardVendorDescription == SLMConstants.MICROSOFT_MASTER_VENDOR;

            // get the assembly data from the shielded assembly itself
            ProtectedAssemblyHeader data = ReadAssemblyData(sourceAssembly);
            // A missing header is logged with the current stack trace and then reported as
            // GenException.
            if (data == null)
            {
                if (_log.IsWarnEnabled)
                {
                    _log.WarnFormat("LicenseServices.PrepareAssemblyData assembly {0} header missing, {1}", sourceAssembly, Environment.StackTrace);
                }
                throw new GenException("{0691E2F1-B982-4771-A148-2FBCA54CD7A8}"); // no assembly data
            }
            ProductInfo productInfo = data.AssemblyData.ProductInfo;
            if (productInfo == null)
            {
                throw new GenException("{D1CC0493-0A7C-4a94-BBC9-3C6301057ADE}");
            }
            _permutationHyperGraphMode = _permutationHyperGraphMode || productInfo.Vendor == SLMConstants.MICROSOFT_MASTER_VENDOR;
            return data;
        }

        private void ImportDistributionLicenses(Assembly assembly)
        {
            // The distribution license resource is optional, so its absence returns without error.
            // A license that is found is parsed and then installed through InstallLicense.
            byte[] distrLicenseData = ResourcesUtil.GetResource(assembly, "_SLM_RTL.resources", false);
            if (distrLicenseData == null)
            {
                return;
            }

            ILicense distrLicense = OpenLicense(distrLicenseData);
            InstallLicense(distrLicense);
        }

        private void SetupNORROVO(ProtectedAssemblyHeader data, Assembly sourceAssembly)
        {
            // Runs a chain of checks, each ending in GenException with a fixed id. A session must
            // not be open, the header and its product info must exist, and outside permutation
            // mode the vendor must match.
            if (this.IsSessionOpen)
            {
                throw new GenException("{2A393AAC-C556-4e7d-BF53-7176AC80FE99}"); // session already open
            }

            if (data == null)
            {
                throw new GenException("{525387A6-CE43-4160-8FDB-496E9723268A}"); // no internal assembly data available for this assembly
            }

            ProductInfo productInfo = data.AssemblyData.ProductInfo;
            if (productInfo == null)
            {
                throw new GenException("{5BADEC64-33CE-4216-B6F3-764D42011ACD}"); // no data.ProductInfo
            }

            // The vendor comparison uses != here, so it is case-sensitive, unlike MatchesFilter,
            // which ignores case.
            if (!_permutationHyperGraphMode && productInfo.Vendor != WizardVendorDescription)
            {
                throw new GenException("{{74420AD0-ECD3-4214-A3CD-4FAFCA078394}} '{0}' != '{1}}'",
                    productInfo.Vendor, WizardVendorDescription); // vendor mismatch
            }

            if (ReflectionUtil0.IsInternalSLMAssembly(sourceAssembly))
            {
                // An internal assembly may open a session only for the master product or the
                // permutation product and version. Otherwise it fails.
                if (productInfo.IsMasterProduct() || UsingPermutationHyperGraphData(productInfo))
                {
                    OpenPermutationSession();
                    return;
                }
                else
                {
                    throw new GenException("{BCB3E94F-03D9-42ac-9FCF-E826257FC497}"); // no permutation without master data
                }
            }
            else
            {
                // The header is passed, so BuildProductInfo takes the header's product info
                // directly.
                SetupSessionForProduct(data, productInfo.ProductName, productInfo.ProductVersion);
            }
        }

        private void OpenPermutationSession()
        {
            // The permutation session is opened for the master vendor with undefined product name
            // and version.
            ProductInfo productInfo = CreateUndefinedProductInfo();
            OpenSessionForProduct(productInfo);
        }

        private static ProductInfo CreateUndefinedProductInfo()
        {
            return new ProductInfo(SLMConstants.MICROSOFT_MASTER_VENDOR,
                                   ProductInfoConstants.UNDEFINED_PRODUCT_NAME,
                                   ProductInfoConstants.UNDEFINED_PRODUCT_VERSION);
        }

        internal bool CheckUseLimitations(bool query, uint count, string featureName, ProductInfo productInfo, out UseLimitations limitations)
        {
            // Returns true only for UseLimitations.None. The out value tells which limit was hit.
            limitations = GetUseLimitations(query, count, featureName, productInfo);
            return limitations == UseLimitations.None;
        }

        private UseLimitations GetUseLimitations(bool query, uint count, string featureName, ProductInfo productInfo)
        {
            if (query)
            {
                // In query mode, missing runtime data or fewer available locks than count is
                // treated as a concurrent limit. For example, LockCount 0 with count 1 fails here.
                IFeatureRuntimeData runtimeData = InternalGetFeatureRuntimeData(productInfo, featureName);
                if (runtimeData == null || runtimeData.Available.LockCount < count)
                {
                    // At each of the three failure points, a registered application handler's
                    // value replaces the default. Even UseLimitations.None replaces it, which ends
                    // the check as a success.
                    return GetCustomUseLimitations(count, featureName, productInfo) ?? UseLimitations.ConcurrentUsageLimitationExceeded;
                }
            }

            // A count of zero skips the reservation. Candidates are computed lazily from Regular
            // licenses of the given product only when the reservation needs them.
            if (count != 0 && !LicenseSession.TryReserveUsage(count, featureName,
                    name => GetFeatureCandidates(name, FulfillmentTypes.Regular, productInfo).ToArray(), _liveStatus))
            {
                return GetCustomUseLimitations(count, featureName, productInfo) ?? UseLimitations.TotalUsageLimitationExceeded;
            }

            // Query mode dereferences Session, so a session must already be open. A null lock
            // result counts as a concurrent limit.
            if (query && Session.LockFeature(featureName, 0, false) == null)
            {
                return GetCustomUseLimitations(count, featureName, productInfo) ?? UseLimitations.ConcurrentUsageLimitationExceeded;
            }

            return UseLimitations.None;
        }

        private UseLimitations? GetCustomUseLimitations(uint count, string featureName, ProductInfo productInfo)
        {
            if (_commonTraits.HasUseLimitationsHandler)
            {
                // count is cast to int without a check, so values above int.MaxValue wrap to
                // negative numbers.
                return _commonTraits.InvokeUseLimitationsHandler((int)count, featureName, productInfo.ProductName, productInfo.ProductVersion);
            }
            return null;
        }

        internal List<FeatureCandidate> GetFeatureCandidates(string featureName, FulfillmentTypes types, ProductInfo productInfo)
        {
            ProductLicenseEx[] licenses = InternalQueryLicenses(productInfo, types);
            return SelectFeatureCandidates(licenses, featureName);
        }

        private static bool IncludesAnyLicenses(FulfillmentTypes types)
        {
            return IncludesRegular(types) || IncludesDistribution(types);
        }

        private static bool AllowsTransient(FulfillmentTypes types)
        {
            return IncludesTransient(types);
        }

        private static bool IncludesTransient(FulfillmentTypes types)
        {
            return HasFlag(FulfillmentTypes.Transient, types);
        }

        private static bool IncludesDistribution(FulfillmentTypes types)
        {
            return HasFlag(FulfillmentTypes.Distribution, types);
        }

        private static bool IncludesInvalid(FulfillmentTypes types)
        {
            return HasFlag(FulfillmentTypes.Invalid, types);
        }

        private static bool IncludesRegular(FulfillmentTypes types)
        {
            return HasFlag(FulfillmentTypes.Regular, types);
        }

        private static bool HasFlag(FulfillmentTypes flag, FulfillmentTypes types)
        {
            // True if any bit of flag is present. For example, with types = Perpetual (3), both
            // the Regular and Invalid checks return true.
            return (types & flag) != 0;
        }

        internal ProductLicenseEx[] InternalQueryLicenses(ProductInfo productInfoFilter, FulfillmentTypes types)
        {
            // Every query goes through QueryLicenses with LicenseLevel.Any, so no level filter is
            // applied here.
            return QueryLicenses(productInfoFilter, types, LicenseLevel.Any);
        }

        internal ProductLicenseEx[] ReadStoredLicenses(string productName, string productVersion)
        {
            byte[][] licenseData = _commonTraits.ReadLicenseData(productName, productVersion);
            // Null data from the common traits becomes an empty array instead of an error.
            ProductLicenseEx[] licenses = new ProductLicenseEx[licenseData == null ? 0 : licenseData.Length];
            for (int i = 0; i < licenses.Length; i++)
            {
                licenses[i] = new StoredProductLicense(licenseData[i], LicenseDataReader);
            }
            return licenses;
        }

        /// <summary>
        /// Empty filter fields match anything, and set fields compare ignoring case. For example,
        /// with filter ("", "Editor", "") and types Regular, a valid non-distributor "editor"
        /// license passes. A distributor license fails the distribution check, and an invalid one
        /// fails the validity check.
        /// </summary>
        private static bool MatchesFilter(ProductLicense license, LicenseLevel level, FulfillmentTypes types, ProductInfo filter)
        {
            if (StringUtil.IsStringInitialized(filter.Vendor) && !StringUtil.CompareIgnoreCase(license.Vendor, filter.Vendor))
            {
                return false;
            }

            if (StringUtil.IsStringInitialized(filter.ProductName) && !StringUtil.CompareIgnoreCase(license.ProductName, filter.ProductName))
            {
                return false;
            }

            if (StringUtil.IsStringInitialized(filter.ProductVersion) && !StringUtil.CompareIgnoreCase(license.ProductVersion, filter.ProductVersion))
            {
                return false;
            }

            if (!IncludesInvalid(types) && !license.IsValid())
            {
                return false;
            }

            if (!IncludesDistribution(types) && license.IsDistributor)
            {
                return false;
            }

            // The Regular flag is what admits non-distributor licenses, so DistributionOnly
            // returns only distributor licenses.
            if (!IncludesRegular(types) && !license.IsDistributor)
            {
                return false;
            }

            if (level != LicenseLevel.Any && license.LicenseLevel != level)
            {
                return false;
            }

            return true;
        }

        private bool TryHandleExpiredLicenses(RenewalLicenseCollection collection)
        {
            Log.Write(LogSeverity.Debug, "Renewing {0} licenses", collection.CloningRequired.Count);

            // True exactly when the handler type is Default. Renewal then shows the wizard, and
            // any other type activates silently. Reading the type requires the header to be
            // loaded.
            var handlerIsRegistered = NoLicenseHandler == NoLicenseHandlerType.Default;

            var renewedAtLeastOneLicense = false;
            foreach (ProductLicenseEx expired in collection.CloningRequired)
            {
                try
                {
                    TryRenewLicense(expired, handlerIsRegistered);
                    // Counts an attempt as a success whenever it did not throw. A single success
                    // is enough for the caller to re-query.
                    renewedAtLeastOneLicense = true;
                }
                catch (Exception exception)
                {
                    Log.Write(exception);
                }
            }

            return renewedAtLeastOneLicense;
        }

        private void TryRenewLicense(ProductLicenseEx license, bool handlerIsRegistered)
        {
            var key = license.ActivationKey;
            Log.Write(LogSeverity.Information, "Trying to renewing a license {0}", MaskActivationKey(key));
            if (handlerIsRegistered)
            {
                // The wizard is shown for the license's own product and disposed after the store
                // wait.
                using (var activationWizard = createActivationWizard(license))
                {
                    activationWizard.ShowLicenseRenewal(null, key);
                    waitForLicenseStoreSaveToCompleteOrFail();
                }
            }
            else
            {
                var client = CreateProductNeutralActivationClient();
                try
                {
                    // On failure the masked key and error are logged and the exception is
                    // rethrown, so the caller does not count this attempt.
                    client.Activate(key, "");
                }
                catch (Exception e)
                {
                    Log.Write(LogSeverity.Error, "Failed to renew license {0}, {1}", new object[] { MaskActivationKey(key), e });
                    throw;
                }
                Log.Write(LogSeverity.Information, "License {0} was renewed successfully", MaskActivationKey(key));
            }
        }

        private static string MaskActivationKey(string key)
        {
            // Keys of four or fewer characters are fully hidden. For example, "ABCD-1234-WXYZ"
            // becomes "****WXYZ".
            if (string.IsNullOrEmpty(key) || key.Length <= 4)
            {
                return "****";
            }
            return "****" + key.Substring(key.Length - 4);
        }

        private void waitForLicenseStoreSaveToCompleteOrFail()
        {
            var waitCount = 0;
            // Polls at most 10 times at 100 ms, about one second, and stops early once a valid
            // license is found. It returns without error in either case.
            while (waitCount++ < 10)
            {
                Thread.Sleep(100);

                lock (this)
                {
                    var results = LookupLicenses(this.InternalAssemblyData.ProductInfo);
                    if (results.HasValidLicense)
                    {
                        break;
                    }
                }
            }
        }

        private ActivationWizardDialog createActivationWizard(ProductLicenseEx license)
        {
            if (license == null)
                throw new ArgumentNullException();

            var activationWizard = new ActivationWizardDialog(license.ProductName, license.ProductVersion, this);
            return activationWizard;
        }

        private static class NORROVOSettingsConstants
        {
            internal const string TEST_ACTIVATION_SERVERS = "Norrovo.Internal.Test.ActivationServers";
        }

        internal class NORROVORenewalConstants
        {
            /// <summary>
            /// Holds the same value as the global inhibit setting key used in
            /// SetupLicensingForAssemblyExecution.
            /// </summary>
            internal const string INHIBIT_AUTO_RENEW_SETTINGS_NAME = "Norrovo.Renewal.InhibitAutoRenew";
        }

        /// <summary>
        /// Static, so it is shared by all instances in the process. Each product is warned about at
        /// most once per process.
        /// </summary>
        private readonly static ExpirationMessageSource warningMemory = new ExpirationMessageSource();

        private void warnExpiringLicensesIfNeeded(RenewalLicenseCollection collection)
        {
            if (!collection.HasExpiringLicenses)
            {
                return;
            }

            // Only the first expiring license is considered. Its product is recorded before the
            // reminder type is evaluated.
            var rule = (ProductLicenseEx)collection.Expiring[0];
            var info = new ProductInfo(rule.Vendor, rule.ProductName, rule.ProductVersion);
            if (warningMemory.HasFor(info))
            {
                return;
            }

            warningMemory.AddFor(info);

            bool nagAllowed;
            switch (rule.EvaluationReminderType)
            {
                case EvaluationReminderType.Never:
                    nagAllowed = false;
                    break;

                case EvaluationReminderType.Always:
                    nagAllowed = true;
                    break;

                case EvaluationReminderType.AppSpecified:
                    nagAllowed = false;
                    // The application handler receives nagAllowed by reference, starting as false.
                    // Unknown reminder types also give false.
                    _commonTraits.InvokeEvaluationReminderHandler(ref nagAllowed);
                    break;

                default:
                    nagAllowed = false;
                    break;
            }
        }

        /// <summary>
        /// Invoke NoLicenseHandler callback if any
        /// </summary>
        internal void ExecuteNoLicenseHandler(NORROVONoLicenseStatus noLicenseStatus)
        {
            var type = NoLicenseHandler;
            Log.Write(LogSeverity.Information, "ExecuteNoLicenseHandler reached - " + type);

            // Stays true unless a handler or the activation wizard clears it. Both DoNotUse and an
            // unrecognized status therefore lead to cancellation.
            var defaultExitCode = true;

            if (type != NoLicenseHandlerType.DoNotUse)
            {
                switch (noLicenseStatus)
                {
                    case NORROVONoLicenseStatus.NoLicenseForProduct:
                        HandleNoLicenseForProduct(type, ref defaultExitCode);
                        break;

                    case NORROVONoLicenseStatus.ConcurrentUsageLimitationExceeded:
                        HandleConcurrentUsageLimitationExceeded(type, ref defaultExitCode);
                        break;

                    case NORROVONoLicenseStatus.TotalUsageLimitationExceeded:
                        HandleTotalUsageLimitationExceeded(type, ref defaultExitCode);
                        break;
                }
            }

            if (defaultExitCode)
            {
                Log.Write(LogSeverity.Warning, "NoLicenseHandler was canceled for '{0}'", InternalAssemblyName);
                // SetupLicensingForAssemblyExecution catches this cancellation and, for
                // executables, records a termination event.
                throw new ExecutionCanceledException();
            }

            // Runs only after a successful outcome, so newly saved licenses can be found before
            // the caller re-queries.
            waitForLicenseStoreSaveToCompleteOrFail();
        }

        private void HandleNoLicenseForProduct(NoLicenseHandlerType type, ref bool defaultExitCode)
        {
            // If the application handler returns true, its defaultExitCode value is final. If it
            // returns false, the activation wizard runs.
            if (type == NoLicenseHandlerType.AppSpecified && _commonTraits.InvokeNoLicenseForProductHandler(InternalAssemblyName, ref defaultExitCode))
            {
                return;
            }

            if (startActivationUI() == DialogResult.OK)
            {
                defaultExitCode = false;
            }
        }

        private void HandleTotalUsageLimitationExceeded(NoLicenseHandlerType type, ref bool defaultExitCode)
        {
            if (type == NoLicenseHandlerType.AppSpecified && _commonTraits.InvokeTotalUsageLimitationExceededHandler(InternalAssemblyName, ref defaultExitCode))
            {
                return;
            }

            DialogResult result = MessageBox.Show(null, "Execution limit exceeded. Click OK to obtain a new license or click Cancel to exit the application.",
                                            "Limitation exceeded", MessageBoxButtons.OKCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            // Both the message box and the wizard must end with OK to continue running.
            if (result == DialogResult.OK && startActivationUI() == DialogResult.OK)
            {
                defaultExitCode = false;
            }
        }

        private void HandleConcurrentUsageLimitationExceeded(NoLicenseHandlerType type, ref bool defaultExitCode)
        {
            if (type == NoLicenseHandlerType.AppSpecified && _commonTraits.InvokeConcurrentUsageLimitationExceededHandler(InternalAssemblyName, ref defaultExitCode))
            {
                return;
            }

            // Only shows a message and leaves defaultExitCode unchanged, so execution is canceled
            // unless the application handler cleared it.
            MessageBox.Show(null, "Concurrent usage limitation exceeded. Click OK to exit the application.",
                                    "Limitation exceeded", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        private NoLicenseHandlerType NoLicenseHandler
        {
            get
            {
                lock (this)
                {
                    // Dereferences InternalAssemblyData, so it throws if no header has been read
                    // yet.
                    return InternalAssemblyData.NoLicenseHandler;
                }
            }
        }

        private DialogResult startActivationUI()
        {
            ActivationWizardDialog activationWizard = new ActivationWizardDialog(WizardProductName, WizardProductVersion, this);

            return activationWizard.ShowDialog(null);
        }

        internal ProductInfo InternalAssemblyName
        {
            get
            {
                // Fails with fixed-id GenExceptions until a header with product info is loaded.
                if (InternalAssemblyData == null)
                {
                    throw new GenException("{1B450487-164D-43ab-949E-914AE5015ABA}");
                }

                ProductInfo productInfo = InternalAssemblyData.ProductInfo;

                if (productInfo == null)
                {
                    throw new GenException("{65794D3C-7BFA-498f-B106-F06004A1573A}");
                }

                return productInfo;
            }
        }

        private string WizardProductName { get { return InternalAssemblyName.ProductName; } }

        private string WizardProductVersion { get { return InternalAssemblyName.ProductVersion; } }

        private string WizardVendorDescription
        {
            get
            {
                // The vendor comes from the embedded data, not from the protected assembly.
                return _slmData.VendorName;
            }
        }

        private ILicense OpenHardDate(byte[] softDate)
        {
            // Wraps the bytes in a license object that uses the shared reader.
            return new ProductLicenseEx(softDate, LicenseDataReader);
        }

        private void CheckRepository()
        {
            if (_liveStatus == null)
            {
                throw new ObjectDisposedException("SLM");
            }
        }

        private ProductInfo BuildProductInfo(ProtectedAssemblyHeader assemblyHeader, string productName, string productVersion)
        {
            if (assemblyHeader != null)
            {
                // A non-null header makes the name and version arguments irrelevant.
                return assemblyHeader.AssemblyData.ProductInfo;
            }
            return BuildProductInfo(productName, productVersion);
        }

        private ProductInfo BuildProductInfo(string productName, string productVersion)
        {
            return new ProductInfo(this.WizardVendorDescription, productName, productVersion);
        }

        private static bool UsingPermutationHyperGraphData(ProductInfo productInfo)
        {
            // Both name and version must equal the permutation constants, ignoring case.
            bool result = StringUtil.CompareIgnoreCase(productInfo.ProductName, SLMConstants.PERMUTATION_PRODUCT_NAME) &&
                          StringUtil.CompareIgnoreCase(productInfo.ProductVersion, SLMConstants.PERMUTATION_PRODUCT_VERSION);

            return result;
        }

        private partial class RenewalLicenseCollection
        {
            /// <summary>
            /// Expiring feeds the one-time expiry warning, CloningRequired lists licenses to renew,
            /// and HasValidLicense reads only Valid.
            /// </summary>
            private readonly ArrayList _expiring = new ArrayList();
            private readonly ArrayList _cloningRequired = new ArrayList();
            private readonly ArrayList _valid = new ArrayList();

            public bool HasExpiringLicenses
            {
                get { return _expiring.Count > 0; }
            }

            public bool HasValidLicense
            {
                get { return ContainsUsableLicense(_valid); }
            }

            public ArrayList Expiring
            {
                get { return _expiring; }
            }

            public ArrayList CloningRequired
            {
                get { return _cloningRequired; }
            }

            public ArrayList Valid
            {
                get { return _valid; }
            }
        }

        internal class FeatureCandidate : IComparable<FeatureCandidate>
        {
            /// <summary>
            /// Cached result of ExecuteRuntimeData, filled on first use.
            /// </summary>
            private IFeatureRuntimeData _executeRuntimeData;

            internal FeatureCandidate(ProductLicense license, IFeature feature, IFeatureRuntimeData runtimeData)
            {
                License = license;
                Feature = feature;
                RuntimeData = runtimeData;
            }

            public ProductLicense License { get; private set; }

            public IFeatureRuntimeData RuntimeData { get; private set; }

            private IFeature Feature { get; set; }

            int IComparable<FeatureCandidate>.CompareTo(FeatureCandidate other)
            {
                // The first key that differs decides the order, and a full tie returns 0. Because
                // false sorts before true, candidates without a concurrent limit come first. After
                // the limit checks, earlier expiry and issue dates come first. The negated counts
                // put higher usage first. For example, Execute used 5 versus 3 gives -5 < -3, so
                // the first candidate ranks ahead.
                return CompareBy(candidate => candidate.HasConcurrentUsageLimit, other)
                    ?? CompareBy(candidate => candidate.HasTotalUsageLimit, other)
                    ?? CompareBy(candidate => candidate.RequiresGatherUsage, other)
                    ?? CompareBy(candidate => candidate.ExpireDate, other)
                    ?? CompareBy(candidate => candidate.License.GetIssueDate(), other)
                    ?? CompareBy(candidate => -(long)candidate.ExecuteRuntimeData.Used.TotalUsageCount, other)
                    ?? CompareBy(candidate => -(long)candidate.RuntimeData.Used.TotalUsageCount, other)
                    ?? CompareBy(candidate => -(long)candidate.RuntimeData.Available.TotalUsageCount, other)
                    ?? 0;
            }

            private bool HasConcurrentUsageLimit
            {
                get { return !LimitationUtil.IsUnlimited(Limitations.ConcurrentUsageLimit); }
            }

            private bool HasTotalUsageLimit
            {
                get { return !LimitationUtil.IsUnlimited(Limitations.TotalUsageLimit); }
            }

            private DateTime ExpireDate
            {
                get { return Limitations.ExpireDate; }
            }

            private ILimitations Limitations
            {
                get { return Feature.Limitations; }
            }

            internal bool RequiresGatherUsage
            {
                get { return RuntimeData.RequiresGatherUsage; }
            }

            private IFeatureRuntimeData ExecuteRuntimeData
            {
                get
                {
                    if (_executeRuntimeData == null)
                    {
                        // When this candidate's feature is itself Execute, its own runtime data is
                        // reused instead of being asked for again.
                        _executeRuntimeData = Feature.Name == "Execute" ? RuntimeData : GetLicenseRuntimeData("Execute");
                    }
                    return _executeRuntimeData;
                }
            }

            public IFeatureRuntimeData GetRuntimeData(string featureName)
            {
                if (featureName == Feature.Name)
                {
                    return RuntimeData;
                }

                if (featureName == "Execute")
                {
                    return ExecuteRuntimeData;
                }

                return GetLicenseRuntimeData(featureName);
            }

            private IFeatureRuntimeData GetLicenseRuntimeData(string featureName)
            {
                return License.GetFeatureRuntimeData(featureName);
            }

            public bool HasFeature(string featureName)
            {
                // The feature indexer returns null for an absent name, which gives false here.
                return License.Features[featureName] != null;
            }

            private int? CompareBy<TValue>(Func<FeatureCandidate, TValue> keySelector, FeatureCandidate other)
            {
                int result = Comparer<TValue>.Default.Compare(keySelector(this), keySelector(other));
                if (result == 0)
                {
                    // null signals a tie, so the ?? chain in CompareTo moves on to the next key.
                    return null;
                }
                return result;
            }
        }

        private class ExpirationMessageSource
        {
            private readonly ArrayList _products = new ArrayList();

            public void AddFor(ProductInfo info)
            {
                // HasFor is called inside this lock. Monitor locks can be re-entered by the same
                // thread, so the check and the add happen together atomically.
                lock (_products.SyncRoot)
                {
                    if (HasFor(info))
                    {
                        return;
                    }
                    _products.Add(info);
                }
            }

            public bool HasFor(ProductInfo info)
            {
                lock (_products.SyncRoot)
                {
                    foreach (ProductInfo product in _products)
                    {
                        if (product.Equals(info))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        [Flags]
        internal enum FulfillmentTypes
        {
            /// <summary>
            /// The composite members are unions of the four base bits. Default equals Regular, and
            /// Perpetual is Regular plus Invalid. Everything is 7 and omits Distribution.
            /// RegularAndTransient is 5, and DistributionAndInvalid is 10.
            /// </summary>
            Regular = 1,
            Invalid = 2,
            Transient = 4,
            Distribution = 8,
            Default = 1,
            Perpetual = 3,
            Everything = 7,
            RegularAndTransient = 5,
            DistributionOnly = 8,
            DistributionAndInvalid = 10,
        }
	}
}
