/*
 * Holds a license's features, validity window, named binary data and version. Each value has a
 * public Raw-prefixed field, but every property getter obtains its value from the licensing
 * runtime instead, passing this instance and no arguments, then casting the returned object. No
 * code here links a getter to its field, so writing RawValidUntil does not show that ValidUntil
 * will match it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal class LicenseSnapshot
{
    public FeatureState[] RawFeatures;
    public DateTime RawValidFrom;
    public DateTime RawValidUntil;
    /// <summary>
    /// Keys map to byte payloads; the indexer throws KeyNotFoundException for a missing key, while
    /// TryGetValue does not.
    /// </summary>
    public Dictionary<string, byte[]> RawData;
    public int RawVersion;

    public FeatureState[] Features
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            // Method arguments
            var args = new object[0];
            // Casting a null reference to an array succeeds, so this getter and Data can return
            // null without an error.
            return (FeatureState[])Microsoft.Licensing.SLMRuntime.ExecuteMethod(
                this,
                "adbe161c6e9449068c271f069db24e99",
                "",
                args,
                null,
                null);
        }
    }

    public DateTime ValidFrom
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            // Method arguments
            var args = new object[0];
            // DateTime and int getters unbox the returned object, so a null result throws instead
            // of giving a default date or zero.
            return (DateTime)Microsoft.Licensing.SLMRuntime.ExecuteMethod(
                this,
                "c32422ba770344f1a034ba25b8bbc996",
                "",
                args,
                null,
                null);
        }
    }

    public DateTime ValidUntil
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            // Method arguments
            var args = new object[0];
            return (DateTime)Microsoft.Licensing.SLMRuntime.ExecuteMethod(
                this,
                "6dbafb37dbf54a6389ce2dbcbd804120",
                "",
                args,
                null,
                null);
        }
    }

    public Dictionary<string, byte[]> Data
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            // Method arguments
            var args = new object[0];
            return (Dictionary<string, byte[]>)Microsoft.Licensing.SLMRuntime.ExecuteMethod(
                this,
                "65ac4a2739ac48b89a11f14e2c2304ed",
                "",
                args,
                null,
                null);
        }
    }

    public int Version
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            // Method arguments
            var args = new object[0];
            // The result is unboxed directly to int; a boxed value of another numeric type, such
            // as a long, throws InvalidCastException.
            return (int)Microsoft.Licensing.SLMRuntime.ExecuteMethod(
                this,
                "3dce1d56302d4635ada186b93489ba2a",
                "",
                args,
                null,
                null);
        }
    }
}
