/*
 * A license as held in a store: on top of the license data it exposes its store, install and
 * locality flags, state, validity, grace period, feature locks, runtime data and actual expiry
 * date, and it can uninstall itself or be written out.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("60DE0DDE-2B4E-41be-9D21-D6EEFF03C66F")]
	public interface ILicense : ILicenseData, IStreamWriteable, IByteArrayWriteable
	{
		ILicenseStore LicenseStore { get; }

		bool IsInstalled { get; }

		bool IsLocal { get; }

		LicenseState State { get; }

		bool IsValid { get; }

		bool InGracePeriod { get; }

		IFeatureLockDataCollection LockedFeatures { get; }

		IFeatureRuntimeDataCollection FeaturesRuntimeData { get; }

		DateTime ActualExpirationDate { get; }

		void Uninstall();
	}
}
