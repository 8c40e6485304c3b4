/*
 * Holds one product license: description, expiry, client count limit, comment, salt and usage-mode
 * identifiers, a licensor identity and a list of shared redistribution packages. An instance comes
 * from the full constructor, from a serialized manifest, or empty and later filled by Materialize.
 * Most getters, Dematerialize and the package search first run StringAccessCheck, so an object
 * without a product description throws until the full constructor or Materialize sets one.
 * Dematerialize and Materialize must visit the fields in the same order, or a round trip reads
 * values into the wrong fields.
 */
using System;
using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing {
    class ProductLicensePackage : InfoPackage {
        /// <summary>
        /// StringAccessCheck uses this field as the sign that the object has been filled.
        /// </summary>
        private string m_productDescription;
        private DateTime m_expires;
        private int m_clientCountLimit;
        private string m_comment;

        private string m_saltId;
        private string m_usageMode_InstanceId;
        /// <summary>
        /// The full constructor replaces this with a clone, while Materialize fills the default
        /// instance in place.
        /// </summary>
        private readonly LicensorIdentityPackage m_licensor = new LicensorIdentityPackage();
        /// <summary>
        /// Never replaced: Materialize appends to it, and callers reach it directly through
        /// SharedRedistributionPackages.
        /// </summary>
        private readonly SharedRedistributionPackageArray m_sharedRedistributionPackages = new SharedRedistributionPackageArray();

        internal ProductLicensePackage(string productDescription, LicensorIdentityPackage licensor,
            DateTime expires, int clientCountLimit, string comment, string saltId, string usageMode_InstanceId) {
            // A null licensor is rejected before any field is set, because the next step calls
            // Clone on it.
            if(licensor == null) {
                throw new ArgumentNullException();
            }
            this.m_productDescription = productDescription;
            // Stores the result of licensor.Clone() rather than the caller's reference.
            m_licensor = (LicensorIdentityPackage)licensor.Clone();
            this.m_expires = expires;
            this.m_clientCountLimit = clientCountLimit;
            this.m_comment = comment;
            this.m_saltId = saltId;
            this.m_usageMode_InstanceId = usageMode_InstanceId;
        }

        /// <summary>
        /// Builds the object from a whole serialized manifest through the inherited Materialize
        /// overload that takes bytes.
        /// </summary>
        internal ProductLicensePackage(byte[] wholeManifest) {
            Materialize(wholeManifest);
        }

        /// <summary>
        /// Leaves every field unset, so each checked getter throws until Materialize runs.
        /// </summary>
        public ProductLicensePackage() {}

        /// <summary>
        /// Returns the live list and skips the initialization check, so callers can read or change
        /// it on an empty object.
        /// </summary>
        public SharedRedistributionPackageArray SharedRedistributionPackages {
            get { return m_sharedRedistributionPackages; }
        }

        public string ProductDescription {
            get {
                StringAccessCheck();
                return this.m_productDescription;
            }
        }

        public string LicensorName {
            get {
                StringAccessCheck();
                return m_licensor.LicensorName;
            }
        }

        public string ProductName {
            get {
                StringAccessCheck();
                return m_licensor.ProductName;
            }
        }

        public string PlatformType {
            get {
                StringAccessCheck();
                return m_licensor.PlatformType;
            }
        }
        /// <summary>
        /// Returns the held licensor itself, so changes made through it also change what
        /// Dematerialize writes.
        /// </summary>
        public LicensorIdentityPackage Licensor {
            get {
                StringAccessCheck();
                return m_licensor;
            }
        }

        public DateTime DateTimeExpires {
            get {
                StringAccessCheck();
                return this.m_expires;
            }
        }

        public int ClientCountLimit {
            get {
                StringAccessCheck();
                return this.m_clientCountLimit;
            }
        }

        public string Comment {
            get {
                StringAccessCheck();
                return this.m_comment;
            }
        }

        public string SaltId {
            get {
                StringAccessCheck();
                return this.m_saltId;
            }
        }
        public string UsageMode_InstanceId {
            get {
                StringAccessCheck();
                return this.m_usageMode_InstanceId;
            }
        }

        /// <summary>
        /// Writes the base header, then the six scalar fields, then the redistribution list and
        /// finally the licensor; Materialize reads in exactly this order, so adding or moving a
        /// field means changing both methods together.
        /// </summary>
        public override void Dematerialize(Dematerializer dematerializer) {
            StringAccessCheck();
            BeginDematerialize(dematerializer);

            dematerializer.DematerializeBaseInfo(m_productDescription);
            dematerializer.DematerializeBaseInfo(m_expires);
            dematerializer.DematerializeBaseInfo(m_clientCountLimit);
            dematerializer.DematerializeBaseInfo(m_comment);

            dematerializer.DematerializeBaseInfo(m_saltId);
            dematerializer.DematerializeBaseInfo(m_usageMode_InstanceId);

            CollectionDematerializer.DematerializeList(dematerializer, m_sharedRedistributionPackages);

            m_licensor.Dematerialize(dematerializer);
        }

        public override void Materialize(Materializer materializer) {
            System.Version objVer = BeginMaterialize(materializer);

            m_productDescription = materializer.MaterializeString();
            m_expires = (DateTime)materializer.MaterializeValue(typeof(DateTime));
            m_clientCountLimit = materializer.MaterializeInt32();
            m_comment = materializer.MaterializeString();

            m_saltId = materializer.MaterializeString();
            m_usageMode_InstanceId = materializer.MaterializeString();

            // Appends the packages it reads to the existing list, so any entries already present
            // stay ahead of them.
            m_sharedRedistributionPackages.AddRange(Microsoft.Licensing.CollectionsProxy.MaterializeList<SharedRedistributionPackage>(materializer));

            // The licensor comes last, matching its position in Dematerialize.
            m_licensor.Materialize(materializer);

        }

        /// <summary>
        /// Filters on part number and licensor name; the product name and platform type filters
        /// come from a default-constructed LicensorIdentityPackage.
        /// </summary>
        public SharedRedistributionPackage SearchPackage(string partNumber, string licensorName) {
            return SearchPackage(new LicensorIdentityPackage(), partNumber, licensorName);
        }

        /// <summary>
        /// Filters on the licensor's product name and platform type and on the part number, with no
        /// licensor name supplied.
        /// </summary>
        public SharedRedistributionPackage SearchPackage(LicensorIdentityPackage licensor, string partNumber) {
            return SearchPackage(licensor, partNumber, null);
        }

        /// <summary>
        /// A criterion is skipped when its value is not initialized and is otherwise compared
        /// ignoring case; the first package in list order that meets every applied criterion is
        /// returned, or null if none does. For example, if only partNumber "ab-1" is set, a package
        /// whose PartNumber is "AB-1" matches whatever its other fields hold.
        /// </summary>
        private SharedRedistributionPackage SearchPackage(LicensorIdentityPackage licensor, string partNumber,
            string licensorName) {
            StringAccessCheck();
            foreach (SharedRedistributionPackage package in m_sharedRedistributionPackages) {
                if ((!StringUtil.IsStringInitialized(licensor.ProductName) || StringUtil.CompareIgnoreCase(package.ProductName, licensor.ProductName))
                    && (!StringUtil.IsStringInitialized(licensor.PlatformType) || StringUtil.CompareIgnoreCase(package.PlatformType, licensor.PlatformType))
                    && (!StringUtil.IsStringInitialized(partNumber) || StringUtil.CompareIgnoreCase(package.PartNumber, partNumber))
                    && (!StringUtil.IsStringInitialized(licensorName) || StringUtil.CompareIgnoreCase(package.LicensorName, licensorName))) {
                    return package;
                }
            }
            return null;
        }

        /// <summary>
        /// An empty or unset product description means the object was never filled, and access
        /// fails with GenException.
        /// </summary>
        private void StringAccessCheck() {
            if (!StringUtil.IsStringInitialized(m_productDescription)) {
                throw new GenException("Object was not initialized");
            }
        }
    }
}
