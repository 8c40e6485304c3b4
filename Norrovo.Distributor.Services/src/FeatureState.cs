/*
 * Pairs raw name and enabled fields with Name and IsEnabled getters. Each getter passes this
 * instance and an empty argument array to the licensing runtime and casts the object it returns.
 * Nothing here reads the raw fields, so setting them does not show that the getters will reflect
 * them.
 */
using System.Runtime.CompilerServices;

internal class FeatureState
{
    public string RawName;
    public bool RawEnabled;

    public string Name
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            // Method arguments
            var args = new object[0];
            return (string)Microsoft.Licensing.SLMRuntime.ExecuteMethod(
                this,
                "256616a845ee462ca71cfc040048d289",
                "",
                args,
                null,
                null);
        }
    }

    public bool IsEnabled
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            // Method arguments
            var args = new object[0];
            // Unboxing a null result to bool throws instead of yielding false.
            return (bool)Microsoft.Licensing.SLMRuntime.ExecuteMethod(
                this,
                "75a10422d70e46939383b922638f74e0",
                "",
                args,
                null,
                null);
        }
    }
}
