/*
 * Describes one shared redistribution entry: licensor, product, platform, part number, consumed
 * unit count, policy description and comment, all serialized in a fixed order. UnitsConsumed is
 * the only public member that can change after construction; the other fields come from
 * construction or Materialize.
 */
using System.Runtime.CompilerServices;

namespace Microsoft.Licensing {
    class SharedRedistributionPackage : InfoPackage {
        string m_licensorName;
        string m_productName;
        string m_platformType;
        string m_partNumber;
        uint m_unitsConsumed;
        string m_policyDescription;
        /// <summary>
        /// Starts empty and has neither a constructor parameter nor a getter; only Materialize
        /// replaces it, and Dematerialize always writes it.
        /// </summary>
        string m_comment = string.Empty;

        /// <summary>
        /// The body passes this instance and the five arguments, in declaration order, to
        /// SLMRuntimeRedirect.ExecuteMethod instead of assigning fields here. NoInlining keeps the
        /// JIT from inlining this constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SharedRedistributionPackage(string licensorName, string productName, string platformType, string partNumber, string policyDescription) {
            SLMRuntimeRedirect.ExecuteMethod(this, "64fc3f4789e74fed8e635a8def05b1ee", "", new object[] { licensorName, productName, platformType, partNumber, policyDescription }, null, null);
        }

        /// <summary>
        /// Runs the empty constructor first, then reads every field from the serialized bytes.
        /// </summary>
        public SharedRedistributionPackage(byte[] wholeManifest)
            : this() {
            Materialize(wholeManifest);
        }

        public SharedRedistributionPackage() {}

        #region public methods used by shared store consumers

        public string LicensorName {
            get {
                return m_licensorName;
            }
        }

        public string ProductName {
            get {
                return m_productName;
            }
        }

        public string PlatformType {
            get {
                return m_platformType;
            }
        }

        public string PartNumber {
            get {
                return m_partNumber;
            }
        }

        /// <summary>
        /// The setter lets SharedRedistributionPackageArray add units to an existing entry.
        /// </summary>
        public uint UnitsConsumed {
            get {
                return m_unitsConsumed;
            }
            set {
                m_unitsConsumed = value;
            }
        }

        public string PolicyDescription {
            get {
                return m_policyDescription;
            }
        }
        #endregion

        /// <summary>
        /// Writes the seven fields without a base header. Materialize reads them in this same
        /// order, with the count as a UInt32, so the two methods must change together.
        /// </summary>
        public override void Dematerialize(Dematerializer dematerializer) {
            dematerializer.DematerializeBaseInfo(m_licensorName);
            dematerializer.DematerializeBaseInfo(m_productName);
            dematerializer.DematerializeBaseInfo(m_platformType);
            dematerializer.DematerializeBaseInfo(m_partNumber);
            dematerializer.DematerializeBaseInfo(m_unitsConsumed);
            dematerializer.DematerializeBaseInfo(m_policyDescription);
            dematerializer.DematerializeBaseInfo(m_comment);
        }

        public override void Materialize(Materializer materializer) {
            m_licensorName = materializer.MaterializeString();
            m_productName = materializer.MaterializeString();
            m_platformType = materializer.MaterializeString();
            m_partNumber = materializer.MaterializeString();
            m_unitsConsumed = materializer.MaterializeUInt32();
            m_policyDescription = materializer.MaterializeString();
            m_comment = materializer.MaterializeString();
        }
    }
}
