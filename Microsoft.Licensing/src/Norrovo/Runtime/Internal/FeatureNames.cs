/*
 * Holds feature names as const strings, which the compiler copies into each calling assembly; any
 * change needs callers rebuilt.
 */
namespace Norrovo.Runtime.Internal {
    public static class FeatureNames {
        public const string Execute = "Execute";
    }
}
