/*
 * Frames data with a 16-byte all-zero prefix around an encryption step whose body, like that of
 * the nested Scheme family, runs through SLMRuntime.ExecuteMethod. UnwrapKey decrypts and then
 * checks length and prefix before copying out the key. WrapParts builds the prefixed ASCII buffer
 * and then encrypts it.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Licensing;

internal class KeyWrapper
{
	private Kb2052_6e3db key;

	/// <summary>
	/// Scheme instances, each tagged by its one-byte Id.
	/// </summary>
	private Scheme[] schemes;

	private Scheme currentScheme;

	/// <summary>
	/// The key is boxed into the argument array, and the runtime's returned object is cast to
	/// KeyWrapper, so a result of any other type throws InvalidCastException.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static KeyWrapper Create(Kb2052_6e3db key)
	{
		return (KeyWrapper)SLMRuntime.ExecuteMethod(null, "d389ec3057284cf384e3a424dd90b8bd", "", new object[1] { key }, null, null);
	}

	/// <summary>
	/// Returns the 16 key bytes carried in a wrapped blob, or null when the plaintext is not
	/// exactly 32 bytes or its first 16 bytes are not all zero. Example: 16 zero bytes followed by
	/// K1..K16 yield K1..K16, while a 31- or 33-byte plaintext yields null.
	/// </summary>
	internal byte[] UnwrapKey(byte[] wrapped)
	{
		int headerLength = 16;
		int keyLength = 16;
		byte[] decrypted = Decrypt(wrapped);
		if (decrypted.Length != headerLength + keyLength)
		{
			return null;
		}
		byte[] expectedHeader = new byte[16];
		for (int i = 0; i < headerLength; i++)
		{
			if (decrypted[i] != expectedHeader[i])
			{
				return null;
			}
		}
		// Copies plaintext bytes 16..31 into result positions 0..15.
		byte[] result = new byte[keyLength];
		for (int j = 0; j < keyLength; j++)
		{
			result[j] = decrypted[j + headerLength];
		}
		return result;
	}

	/// <summary>
	/// Joins exactly four parts with single spaces, encodes them as ASCII, prepends 16 zero bytes
	/// and encrypts the result; any other part count returns null. Example: {"a","bc","d","e"}
	/// gives "a bc d e", which is 8 bytes, so a 24-byte buffer is encrypted.
	/// </summary>
	internal byte[] WrapParts(string[] parts)
	{
		int prefixLength = 16;
		if (parts.Length != 4)
		{
			return null;
		}
		// Null parts concatenate as empty strings, and characters outside ASCII become '?' under
		// the default encoder fallback.
		byte[] text = Encoding.ASCII.GetBytes(parts[0] + " " + parts[1] + " " + parts[2] + " " + parts[3]);
		byte[] prefix = new byte[16];
		byte[] buffer = new byte[text.Length + prefixLength];
		for (int i = 0; i < prefixLength; i++)
		{
			buffer[i] = prefix[i];
		}
		for (int j = 0; j < text.Length; j++)
		{
			buffer[j + prefixLength] = text[j];
		}
		return Encrypt(buffer);
	}

	/// <summary>
	/// Passes this instance and the data to the runtime and casts the result to byte[]; UnwrapKey
	/// reads Length on Decrypt's result, so a null there throws.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private byte[] Encrypt(byte[] data)
	{
		return (byte[])SLMRuntime.ExecuteMethod(this, "796a41c5d7814e77ad04bb266a77e9e9", "", new object[1] { data }, null, null);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private byte[] Decrypt(byte[] data)
	{
		return (byte[])SLMRuntime.ExecuteMethod(this, "6f60f3ff3e62485698ec3952ed285e4c", "", new object[1] { data }, null, null);
	}

	/// <summary>
	/// Pluggable string encoding: Id tags the scheme, and Encode and Decode convert between a
	/// string and bytes under a salt.
	/// </summary>
	private abstract class Scheme
	{
		public abstract byte Id { get; }

		public abstract byte[] Encode(string value, string salt);

		public abstract string Decode(byte[] data, string salt);
	}

	/// <summary>
	/// Keeps its key and exposes a virtual CreateHashAlgorithm that subclasses can override while
	/// keeping Encode and Decode.
	/// </summary>
	private class HashScheme : Scheme
	{
		private readonly Kb2052_6e3db key;

		public HashScheme(Kb2052_6e3db key)
		{
			this.key = key;
		}

		public override byte Id
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (byte)SLMRuntime.ExecuteMethod(this, "2b86e7aa5c0a4aceacf6643009ed2760", "", new object[0], null, null);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual HashAlgorithm CreateHashAlgorithm()
		{
			return (HashAlgorithm)SLMRuntime.ExecuteMethod(this, "c29c40064a2a4476829c973659ad60ea", "", new object[0], null, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override byte[] Encode(string value, string salt)
		{
			return (byte[])SLMRuntime.ExecuteMethod(this, "edbfe00217184abaadeecbef73de6b1f", "", new object[2] { value, salt }, null, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Decode(byte[] data, string salt)
		{
			return (string)SLMRuntime.ExecuteMethod(this, "91babb23183542838210e0de1aa33910", "", new object[2] { data, salt }, null, null);
		}
	}

	/// <summary>
	/// Overrides only Id and CreateHashAlgorithm; Encode and Decode are inherited from HashScheme.
	/// </summary>
	private class SecondaryHashScheme : HashScheme
	{
		public SecondaryHashScheme(Kb2052_6e3db key)
			: base(key)
		{
		}

		public override byte Id
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (byte)SLMRuntime.ExecuteMethod(this, "df3267035e5a48328e0fe08bb49555ca", "", new object[0], null, null);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override HashAlgorithm CreateHashAlgorithm()
		{
			return (HashAlgorithm)SLMRuntime.ExecuteMethod(this, "e1b849b335db4688a0111d8be46d12b0", "", new object[0], null, null);
		}
	}

	/// <summary>
	/// Sibling of HashScheme that derives straight from Scheme, with its own key field and no
	/// hash-algorithm factory.
	/// </summary>
	private class KeyedScheme : Scheme
	{
		private readonly Kb2052_6e3db key;

		public KeyedScheme(Kb2052_6e3db key)
		{
			this.key = key;
		}

		public override byte Id
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (byte)SLMRuntime.ExecuteMethod(this, "5f545a7dff0246f0afe254007f4b5263", "", new object[0], null, null);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override byte[] Encode(string value, string salt)
		{
			return (byte[])SLMRuntime.ExecuteMethod(this, "9c001ae45f1040f3bd544c2a313dc630", "", new object[2] { value, salt }, null, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Decode(byte[] data, string salt)
		{
			return (string)SLMRuntime.ExecuteMethod(this, "c78f2f2132f44afdb9ca87631c880483", "", new object[2] { data, salt }, null, null);
		}
	}
}
