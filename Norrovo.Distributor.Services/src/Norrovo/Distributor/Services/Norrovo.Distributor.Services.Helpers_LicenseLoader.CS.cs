/*
 * Models a license permutation and its feature entries. A permutation carries feature entries, a
 * timestamp, an expiry time, string-keyed byte tokens and an integer status, and each entry
 * carries an audience and an ignored flag. Every public field has a matching property. Each getter
 * returns the result of SLMRuntime.ExecuteMethod, called on the instance with its own identifier
 * and no arguments and cast to the property's type, instead of reading the field. A null result
 * cast to DateTime, int or bool would throw NullReferenceException.
 */
using System;
using System.Collections.Generic;
using Microsoft.Licensing;

namespace Norrovo.Distributor.Services{
internal class LicensePermutation
{
    public FeatureEntry[] features;

    public DateTime timestamp;

    public DateTime expiryTime;

    /// <summary>
    /// Maps string keys to raw byte tokens; this class enforces no key format and no token length.
    /// </summary>
    public Dictionary<string, byte[]> inclusionToken;

    /// <summary>
    /// A plain integer; no range is checked in this class.
    /// </summary>
    public int status;

	/// <summary>
	/// Returns the array exactly as the runtime gives it back; nothing here replaces a null result
	/// with an empty array.
	/// </summary>
	public FeatureEntry[] Features
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get 
		{
			object[] __o = new object[0];
			return (FeatureEntry[])global::Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "74ecd6be9f5e485892b5169b9d0c0b1c", "", __o, null, null);
		}
	}

	public DateTime Timestamp
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get 
		{
			object[] __o = new object[0];
			return (DateTime)global::Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "ccef2ad5ddd24d0fb8e6559835fcc39f", "", __o, null, null);
		}
	}

	public DateTime ExpiryTime
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get 
		{
			object[] __o = new object[0];
			return (DateTime)global::Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "0dbecd8a6cda42289e26125a92f8bfb6", "", __o, null, null);
		}
	}

	public Dictionary<string, byte[]> InclusionToken
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get 
		{
			object[] __o = new object[0];
			return (Dictionary<string, byte[]>)global::Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "84e9c5ffc08f417ab9741d54a780aebc", "", __o, null, null);
		}
	}

	public int Status
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get 
		{
			object[] __o = new object[0];
			return (int)global::Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "78fc850cc056479e9e068fe0c9a93c46", "", __o, null, null);
		}
	}
}

internal class FeatureEntry
{
    public string audience;

    public bool ignored;

	public string Audience
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get 
		{
			object[] __o = new object[0];
			return (string)global::Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "8548b9e048e64b7f83b038670d01e31c", "", __o, null, null);
		}
	}

	public bool Ignored
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get 
		{
			object[] __o = new object[0];
			return (bool)global::Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "caed90560331475c8ea6e87388fdcf68", "", __o, null, null);
		}
	}
}
}
