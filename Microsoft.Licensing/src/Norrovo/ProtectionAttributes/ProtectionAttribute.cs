using System;

using Norrovo.Engine.Internal;

namespace Norrovo.ProtectionAttributes
{
    /// <summary>
    /// Guards a constructor or method with a named feature.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class FeatureAttribute: InternalFeatureAttribute
    {
        /// <summary>
        /// Protects the constructor with the 'Execute' feature.
        /// </summary>
        public FeatureAttribute() : this("Execute") { }

        /// <summary>
        /// Constructor for feature attribute
        /// </summary>
        /// <param name="featureName">Name of the feature that will guard the privileged object constructor or method</param>
        public FeatureAttribute(string featureName)
            : base(featureName)
        { }
    }

    /// <summary>
    /// Protects a constructor or method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class ProtectAttribute : InternalFeatureAttribute
    {
        /// <summary>
        /// Unlike FeatureAttribute, this passes no feature name to the base attribute.
        /// </summary>
        public ProtectAttribute()
            : base()
        {
        }
    }
}
