/*
 * Defines a licensing base where every typed and section-less helper funnels into two abstract
 * calls, GetValue and SetValue. The section-less forms pass string.Empty as the section. A derived
 * abstract class reports IsSupported as false and throws on both license queries, which leaves
 * storage and Refresh to further subclasses.
 */
using System;

namespace Norrovo.Distributor.Licensing{
internal abstract class LicenseHelper
{
	public abstract bool IsSupported
	{
		get;
	}

	public abstract bool IsLicensed();

	public abstract bool IsActivated();

	public abstract void Refresh();

	public abstract object GetValue(string section, string key, object defaultValue);

	public abstract void SetValue(string section, string key, object value);

	public byte[] GetBytes(string section, string key)
	{
		// A missing key passes null as the default, and null casts to a null array; a stored value
		// of any other type makes the cast throw InvalidCastException.
		object value = GetValue(section, key, null);
		return (byte[])value;
	}

	public object GetValue(string key, object defaultValue)
	{
		object value = GetValue(string.Empty, key, defaultValue);
		return value;
	}

	public void SetBytes(string section, string key, byte[] data)
	{
		SetValue(section, key, data);
	}

	public void SetValue(string key, object value)
	{
		SetValue(string.Empty, key, value);
	}
}

internal abstract class SLMLicenseHelper : LicenseHelper
{
	public override bool IsSupported
	{
		get 
		{
			return false;
		}
	}

	/// <summary>
	/// Callers should check IsSupported, which is false here, first, because both queries throw
	/// InvalidOperationException.
	/// </summary>
	public override bool IsLicensed()
	{
		throw new InvalidOperationException();
	}

	public override bool IsActivated()
	{
		throw new InvalidOperationException();
	}
}
}
