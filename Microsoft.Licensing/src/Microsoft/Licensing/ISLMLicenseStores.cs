/*
 * Reaches license stores through a COM-visible interface: the local list, a lookup by id, the
 * stores of a given type, and three named stores. It also reports which store types are enabled.
 */
namespace Microsoft.Licensing {
    using System;
    using System.Runtime.InteropServices;

    [Guid("68CC0BC5-C5F1-4c99-BE57-66456838EEED")]
    [ComVisible(true)]
    public interface ISLMLicenseStores {
        ILicenseStore[] LocalLicenseStores {
            get;
        }
        ILicenseStore GetLicenseStore(string storeId);
        ILicenseStore[] GetLicenseStores(LicenseStoreType storeType);
        /// <summary>
        /// Compares two store ids within the given store type rather than as plain strings.
        /// </summary>
        bool IsSameStoreId(LicenseStoreType storeType, string storeId1, string storeId2);
        ILicenseStore BindingNeutralStore {
            get;
        }
        ILicenseStore MachineStore {
            get;
        }
        ILicenseStore MemoryStore {
            get;
        }

        [Obsolete("Please adjust Customization.PersistentStoreSupport instead")]
        void SetDisabledStoreTypes(LicenseStoreType[] storeTypesToDisable);
        /// <summary>
        /// Is the query counterpart to the obsolete SetDisabledStoreTypes.
        /// </summary>
        bool IsStoreTypeEnabled(LicenseStoreType storeType);
    }
}
