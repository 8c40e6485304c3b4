/*
 * Produces display text for a feature state by passing it as the only argument to the licensing
 * runtime; the instance slot is null because the method is static.
 */
using System.Runtime.CompilerServices;

internal static class FeatureStateExtensions
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string ToDisplayString(this FeatureState featureState)
    {
        // Method arguments
        var args = new object[] {featureState};
        return (string)Microsoft.Licensing.SLMRuntime.ExecuteMethod(
            null,
            "95e6349e8b344a50bef667136d66603d",
            "",
            args,
            null,
            null);
    }
}
