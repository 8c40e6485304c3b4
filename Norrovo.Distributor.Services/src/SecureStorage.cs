/*
 * Stores named strings and byte arrays in a store obtained for a StoreLocation, always passing an
 * empty string as the first argument of its read and write calls. Strings are held as UTF-16
 * bytes, so GetString and SetString share entries with GetBytes and SetBytes under the same name.
 */
using System;
using System.Text;

internal class SecureStorage
{
	private readonly Ko2052_6e3db store;

	internal SecureStorage(Microsoft.Licensing.StoreLocation location)
	{
		store = Kk2052_6e3db.drc(location);
	}

	internal string GetString(string name)
	{
		if (name == null)
		{
			throw new ArgumentNullException(typeof(string).Name);
		}
		byte[] data = store.mmh(string.Empty, name);
		// A null read result is passed back as null rather than decoded.
		if (data == null)
		{
			return null;
		}
		string result = Encoding.Unicode.GetString(data);
		return result;
	}

	internal byte[] GetBytes(string name)
	{
		if (name == null)
		{
			throw new ArgumentNullException(typeof(string).Name);
		}
		return store.mmh(string.Empty, name);
	}

	internal void Remove(string name)
	{
		if (name == null)
		{
			throw new ArgumentNullException(typeof(string).Name);
		}
		// Removal writes a null value under the name.
		store.mmj(string.Empty, name, null);
	}

	internal void SetString(string name, string value)
	{
		if (name == null)
		{
			// Setters report a null name as "String1" and a null value as "String2", while the
			// getters and Remove use plain "String".
			throw new ArgumentNullException(typeof(string).Name + "1");
		}
		if (value == null)
		{
			throw new ArgumentNullException(typeof(string).Name + "2");
		}
		store.mmj(string.Empty, name, Encoding.Unicode.GetBytes(value));
	}

	internal void SetBytes(string name, byte[] value)
	{
		if (name == null)
		{
			throw new ArgumentNullException(typeof(string).Name + "1");
		}
		if (value == null)
		{
			throw new ArgumentNullException(typeof(string).Name + "2");
		}
		store.mmj(string.Empty, name, value);
	}
}
