/*
 * A disposable license session that checks validity, locks features, counts their usage and
 * reports per-feature runtime data. The LockFeature methods return IFeatureLock objects, while the
 * EnsureFeatureLocked methods answer with a bool.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("A1ADCFFF-A67F-4d4a-8DC2-818AD1CD2450")]
	public interface ILicenseSession : ILicenseSessionData, IDisposable
	{
		bool IsValid();

		/// <summary>
		/// Every lock and counter call takes throwOnFailure, which decides whether a failure raises
		/// an exception.
		/// </summary>
		IFeatureLock LockFeature(string featureName, bool throwOnFailure);

		/// <summary>
		/// Overloads with incrementUsageBy take an explicit usage increment; the shorter overloads
		/// omit it.
		/// </summary>
		IFeatureLock LockFeature(string featureName, uint incrementUsageBy, bool throwOnFailure);

		IFeatureLock[] LockFeatures(string[] featureNames, bool throwOnFailure);

		IFeatureLock[] LockFeatures(string[] featureNames, uint incrementUsageBy, bool throwOnFailure);

		bool EnsureFeatureLocked(string featureName, bool throwOnFailure);

		bool EnsureFeatureLocked(string featureName, uint incrementUsageBy, bool throwOnFailure);

		/// <summary>
		/// The plural forms take an array of feature names and apply the same operation to each
		/// name in one call.
		/// </summary>
		bool EnsureFeaturesLocked(string[] featureNames, bool throwOnFailure);

		bool EnsureFeaturesLocked(string[] featureNames, uint incrementUsageBy, bool throwOnFailure);

		bool IsFeatureLocked(string featureName);

		bool IncUsageCounter(string featureName, uint count, bool throwOnFailure);

		void UnlockAllFeatures();

		IFeatureRuntimeData GetFeatureRuntimeData(string feature);

		/// <summary>
		/// Hidden from editor listings and marked obsolete; the message directs callers to the
		/// one-argument overload.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("The localOnly parameter has become obsolete, please remove the last parameter in order to call the simplified overload instead (All remote license management is now via Distributor)")]
		IFeatureRuntimeData GetFeatureRuntimeData(string feature, bool localOnly);
	}
}
