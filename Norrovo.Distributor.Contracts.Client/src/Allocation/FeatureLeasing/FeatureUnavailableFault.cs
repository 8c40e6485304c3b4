/*
 * Defines serializable faults that carry a feature name; the limited variant adds two nullable
 * flags marking whether concurrent usage or total usage constrained it.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Client.Allocation.FeatureLeasing
{
    [DataContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public class FeatureUnavailableFault
    {
        [DataMember]
        public String FeatureName { get; set; }

        /// <summary>
        /// Hidden from editor browsing so code builds faults with the feature name instead.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FeatureUnavailableFault() { } //required for WCF

        public FeatureUnavailableFault(String featureName)
        {
            FeatureName = featureName;
        }
    }
    
    [DataContract(Namespace = "http://licensing.example/Norrovo.Distributor")]
    public class FeatureLimitedFault
    :
    FeatureUnavailableFault
    {
        [DataMember]
        public bool? IsConstrainedByConcurrentUsage { get; set; }
        
        [DataMember]
        public bool? IsConstrainedByTotalUsage { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public FeatureLimitedFault() { } //required for WCF

        /// <summary>
        /// Takes plain bools, so faults built here always have both flags set, whereas the
        /// parameterless constructor leaves them null.
        /// </summary>
        public static FeatureLimitedFault Create(String featureName, bool isConstrainedByConcurrentUsage, bool isConstrainedByTotalUsage)
        {
            return new FeatureLimitedFault(featureName, isConstrainedByConcurrentUsage, isConstrainedByTotalUsage);
        }

        /// <summary>
        /// Private, so outside code reaches it only through Create.
        /// </summary>
        private FeatureLimitedFault(String featureName, bool? isConstrainedByConcurrentUsage, bool? isConstrainedByTotalUsage)
        :
        base (featureName)
        {
            IsConstrainedByConcurrentUsage = isConstrainedByConcurrentUsage;
            IsConstrainedByTotalUsage = isConstrainedByTotalUsage;
        }
    }
}
