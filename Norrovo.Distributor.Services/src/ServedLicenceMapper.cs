/*
 * Maps machine ids, licences and lessee sources between licence types. The four NoInlining methods
 * pass their single argument to SLMRuntime.ExecuteMethod with a fixed identifier string and cast
 * the returned object to their declared type, so their work happens in that runtime. CreateTags
 * alone runs here, building the machine tag and an optional user tag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using Microsoft.Licensing;
using Norrovo.Distributor.Services.Allocation.Repository;

// ReSharper disable once CheckNamespace
internal class ServedLicenceMapper
{
    #region Methods

    /// <summary>
    /// NoInlining keeps each of these as its own call frame rather than folding it into callers.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static byte[] HashMachineId(String machineId)
    {
        return (byte[]) SLMRuntime.ExecuteMethod(null, "dc29c759815d487fbed5b7bb776e02b6", "", new object[] { machineId }, null, null);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static IEnumerable<zZ2072_6e3db> ToServedLicences(IEnumerable<co2072_6e3db> licences)
    {
        // The cast throws InvalidCastException if the runtime returns an object of another type.
        return (IEnumerable<zZ2072_6e3db>) SLMRuntime.ExecuteMethod(null, "4eb3dd927e114e10bc6d4821ff8a9a58", "", new object[] { licences }, null, null);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static zN2072_6e3db ToLessee(Ry2072_6e3db source)
    {
        return (zN2072_6e3db) SLMRuntime.ExecuteMethod(null, "270841725feb4d2290a360d2c6abd75e", "", new object[] { source }, null, null);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static co2072_6e3db Combine(zZ2072_6e3db[] aglass)
    {
        return (co2072_6e3db) SLMRuntime.ExecuteMethod(null, "67032822e13d4275bf9d760517ae6f06", "", new object[] { aglass }, null, null);
    }

    /// <summary>
    /// Always emits the Machine tag first; with includeUserKey it adds a User tag whose value is an
    /// empty string.
    /// </summary>
    private static KeyValuePair<string, string>[] CreateTags(String machineId, Boolean includeUserKey)
    {
        var glass = new KeyValuePair<string, string>("Machine",  machineId);
        if (includeUserKey)
            return new[]
                {
                    glass,
                    new KeyValuePair<string, string>("User", "")
                };

        return new[]
            {
                glass
            };
    }
    #endregion
}
