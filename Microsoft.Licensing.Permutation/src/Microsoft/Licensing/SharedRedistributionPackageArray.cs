/*
 * Keeps one entry per part number and licensor name by merging the unit counts of matching
 * packages.
 */
using System.Collections.Generic;
using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing {
    class SharedRedistributionPackageArray : System.Collections.Generic.List<SharedRedistributionPackage> {
        /// <summary>
        /// Matching ignores case; for example, 3 existing units plus 2 give 5, and the list does
        /// not grow. With no match, a clone is appended.
        /// </summary>
        public void IncreaseUnitsConsumed(SharedRedistributionPackage additional) {
            foreach(SharedRedistributionPackage srp in this) {
                if(StringUtil.CompareIgnoreCase(srp.PartNumber, additional.PartNumber)
                && StringUtil.CompareIgnoreCase(srp.LicensorName, additional.LicensorName)) {
                    srp.UnitsConsumed += additional.UnitsConsumed;
                    return;
                }
            }
            Add((SharedRedistributionPackage)additional.Clone());
        }
    }
}
