/*
 * Frames data with a 16-byte marker header before encryption and checks that header after
 * decryption. EncryptRTLStrings joins four strings into one ASCII payload behind its header and
 * encrypts it. DecryptRTLBytes decrypts a buffer and, if it is exactly header plus 16 bytes,
 * returns those 16 bytes as a salt. The encrypt and decrypt primitives, the Create factory and the
 * nested cipher variants pass their arguments to SLMRuntime.ExecuteMethod under fixed identifiers.
 * The two directions carry different header constants and payload layouts.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;
using Microsoft.Licensing;

namespace Norrovo.Distributor.Services
{
    internal class RTLCipher
    {
        private VersionInfo _version;
        private ICipher[] _ciphers;
        private ICipher _cipherRtl;

        /// <summary>
        /// Returns whatever ExecuteMethod yields, cast to RTLCipher; a null result passes through
        /// the cast unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RTLCipher Create(VersionInfo version)
        {
            return (RTLCipher)SLMRuntime.ExecuteMethod(null, "a7e21ab1431343a4994ae42ece983f4a", "", new object[] { version }, null, null);
        }

        internal byte[] DecryptRTLBytes(byte[] data)
        {
            // Expected plaintext layout is 16 header bytes followed by 16 salt bytes, 32 bytes in
            // total.
            const int headerLength = 16;
            const int localSaltLength = 16;
            var dataPlaint = AnyTypeDecryptionBuffer(data);
            // Any other length, shorter or longer, returns null instead of throwing, so callers
            // must check for null; a null from the decryption call would throw here on Length.
            if (dataPlaint.Length != headerLength + localSaltLength)
            {
                return null;
            }
            // Marker compared byte by byte against the decrypted prefix.
            var headerMagicBytes = new byte[]
            {
                0xef,0xff,0x00,0xc8,0xd2,0x32,0x8a,0xef,0x32,0x8f,0x87,0x5d,0xde,0xad,0xc0,0xde
            };
            // A mismatch at any of the first 16 positions returns null, so a buffer with a
            // different header never yields a salt.
            for (var i = 0; i < headerLength; i++)
            {
                if (dataPlaint[i] != headerMagicBytes[i])
                {
                    return null;
                }
            }
            // Copies plaintext bytes 16 to 31 into a new array: byte 16 becomes localSalt[0] and
            // byte 31 becomes localSalt[15].
            var localSalt = new byte[localSaltLength];
            for (var i = 0; i < localSaltLength; i++)
            {
                localSalt[i] = dataPlaint[i + headerLength];
            }
            return localSalt;
        }

        internal byte[] EncryptRTLStrings(string[] encodingStrings)
        {
            const int headerLength = 16;

            // Exactly four strings are required; any other count returns null before anything is
            // encoded, and a null array throws on Length.
            if (encodingStrings.Length != 4)
            {
                return null;
            }

            // Joins with single spaces, so "a","bc","d","e" becomes "a bc d e", 8 ASCII bytes;
            // null elements concatenate as empty text and non-ASCII characters encode as '?'.
            var encodingBytes = Encoding.ASCII.GetBytes(encodingStrings[0] +
                ' ' + encodingStrings[1] +
                ' ' + encodingStrings[2] +
                ' ' + encodingStrings[3]);

            var headerMagicBytes = new byte[]
            {
                0xd2,0xff,0x5d,0xc8,0xd2,0xef,0x8a,0xef,0x32,0x00,0xc0,0xc0,0xde,0xad,0x23,0xff
            };
            // Buffer is header plus payload, so the 8-byte example above produces 24 bytes before
            // encryption.
            var plainData = new byte[encodingBytes.Length + headerLength];
            for (var i = 0; i < headerLength; i++)
            {
                plainData[i] = headerMagicBytes[i];
            }
            for (var i = 0; i < encodingBytes.Length; i++)
            {
                plainData[i + headerLength] = encodingBytes[i];
            }
            return AnyTypeEncryptionBuffer(plainData);
        }

        /// <summary>
        /// Both primitives below hand their buffer to SLMRuntime.ExecuteMethod and cast the result
        /// to byte[].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] AnyTypeEncryptionBuffer(byte[] plainData)
        {
            return (byte[])SLMRuntime.ExecuteMethod(this, "d6264ebc8f564359aabb9e4cac75b82a", "", new object[] { plainData }, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] AnyTypeDecryptionBuffer(byte[] encData)
        {
            return (byte[])SLMRuntime.ExecuteMethod(this, "a3d3808012bf497491708e1d4642a57c", "", new object[] { encData }, null, null);
        }

        /// <summary>
        /// Abstract base for the cipher variants: each exposes a version byte and converts between
        /// a string form and bytes, with algHashClass passed through unchanged.
        /// </summary>
        private abstract class ICipher
        {
            public abstract byte VersionByte { get; }
            public abstract byte[] Decrypt(string data, string algHashClass);
            public abstract string Encrypt(byte[] encVersion, string algHashClass);
        }

        /// <summary>
        /// Keeps the VersionInfo it was built with; every member, including the virtual
        /// GetHashAlgorithm, is delegated, and subclasses may replace the hash choice.
        /// </summary>
        private class Algorithm : ICipher
        {
            private readonly VersionInfo _version;

            public Algorithm(VersionInfo version)
            {
                _version = version;
            }

            public override byte VersionByte
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return (byte)SLMRuntime.ExecuteMethod(this, "0aa6b78bd8084a05b31c6249f15b7d99", "", new object[0], null, null); }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected virtual HashAlgorithm GetHashAlgorithm()
            {
                return (HashAlgorithm)SLMRuntime.ExecuteMethod(this, "5231c814ac7b41318a3c507543470ad0", "", new object[0], null, null);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override byte[] Decrypt(string data, string algHashClass)
            {
                return (byte[])SLMRuntime.ExecuteMethod(this, "9f3eb00fca6e49049eeef4a55c29981c", "", new object[] { data, algHashClass }, null, null);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override string Encrypt(byte[] encVersion, string algHashClass)
            {
                return (string)SLMRuntime.ExecuteMethod(this, "5b08cff5ac914a5bac191439813e9843", "", new object[] { encVersion, algHashClass }, null, null);
            }
        }

        /// <summary>
        /// Overrides only the version byte and the hash algorithm, inheriting Encrypt and Decrypt
        /// from Algorithm.
        /// </summary>
        private class SHA256Encryptor : Algorithm
        {
            public SHA256Encryptor(VersionInfo version)
                : base(version)
            {
            }

            public override byte VersionByte
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return (byte)SLMRuntime.ExecuteMethod(this, "6d119d6fbaf043bcb729a6887820e813", "", new object[0], null, null); }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override HashAlgorithm GetHashAlgorithm()
            {
                return (HashAlgorithm)SLMRuntime.ExecuteMethod(this, "6942f6956b8f4fe4b016f19e6fe9c713", "", new object[0], null, null);
            }
        }

        /// <summary>
        /// Derives straight from ICipher, so it has no GetHashAlgorithm; its version byte, Decrypt
        /// and Encrypt are each delegated.
        /// </summary>
        private class CustomEncryptor : ICipher
        {
            private readonly VersionInfo _version;

            public CustomEncryptor(VersionInfo version)
            {
                _version = version;
            }

            public override byte VersionByte
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return (byte)SLMRuntime.ExecuteMethod(this, "967de604f2234938942d9d8b7450f93e", "", new object[0], null, null); }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override byte[] Decrypt(string data, string algHashClass)
            {
                return (byte[])SLMRuntime.ExecuteMethod(this, "96c3a87db92f49c6892c4051f4d8b98e", "", new object[] { data, algHashClass }, null, null);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override string Encrypt(byte[] encVersion, string algHashClass)
            {
                return (string)SLMRuntime.ExecuteMethod(this, "2041c11e54b8429198148d377e274cc9", "", new object[] { encVersion, algHashClass }, null, null);
            }
        }
    }
}
