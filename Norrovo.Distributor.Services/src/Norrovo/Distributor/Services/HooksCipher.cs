/*
 * Wraps payloads in fixed 16-byte header blocks before encryption and checks the header after
 * decryption; the Encrypt, Decrypt and scheme bodies are delegated to SLMRuntime.ExecuteMethod.
 * Instances come from the static Create, which takes QD2020_6e3db key material of the same type
 * GetHooksKeyMaterial returns. DecodeValue accepts only a 32-byte plaintext whose first half
 * matches its header, while EncodeFields packs exactly four strings behind a different header.
 */
using System.Security.Cryptography;
using System.Text;
using Norrovo.Distributor.Internal;
using System.Runtime.CompilerServices;
using Microsoft.Licensing.Permutation_6e3db;
using Microsoft.Licensing;
namespace Norrovo.Distributor.Services
{
    class HooksCipher
    {
        /// <summary>
        /// Base for the schemes: each exposes a byte Id, an Encode from a string and key to bytes,
        /// and a Decode from bytes and key to a string.
        /// </summary>
        abstract class HashScheme
        {
            public abstract byte Id { get; }
            public abstract byte[] Encode(string text, string key);
            public abstract string Decode(byte[] data, string key);
        }
        /// <summary>
        /// Keeps its key material and offers CreateHashAlgorithm as a protected virtual hook; all
        /// four member bodies delegate to SLMRuntime.ExecuteMethod, passing this and the arguments
        /// as an object array.
        /// </summary>
        class HashAlgorithmScheme : HashScheme
        {
            private readonly QD2020_6e3db keyMaterial;
            public HashAlgorithmScheme(QD2020_6e3db material) { keyMaterial = material; }
            public override byte Id
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return (byte)SLMRuntime.ExecuteMethod(this, "3556b4f5f5a246f193dc86de6aa95ef5", "", new object[0], null, null); }
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected virtual HashAlgorithm CreateHashAlgorithm() { return (HashAlgorithm)SLMRuntime.ExecuteMethod(this, "f3f90b803a3a4f4098a38c818c57f570", "", new object[0], null, null); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override byte[] Encode(string text, string key) { return (byte[])SLMRuntime.ExecuteMethod(this, "ecee9ba14d384583a832697041ca94b9", "", new object[]{text, key}, null, null); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override string Decode(byte[] data, string key) { return (string)SLMRuntime.ExecuteMethod(this, "46982db3b660434b8d13cb69516a72ed", "", new object[]{data, key}, null, null); }
        }
        /// <summary>
        /// Inherits Encode and Decode unchanged and overrides only Id and CreateHashAlgorithm, so
        /// it differs from its base in just those two members.
        /// </summary>
        class AlternateHashAlgorithmScheme : HashAlgorithmScheme
        {
            public AlternateHashAlgorithmScheme(QD2020_6e3db material) : base(material) { }
            public override byte Id
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return (byte)SLMRuntime.ExecuteMethod(this, "f9323a3c6722488a8c38aca5f581cb76", "", new object[0], null, null); }
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override HashAlgorithm CreateHashAlgorithm() { return (HashAlgorithm)SLMRuntime.ExecuteMethod(this, "a0c1296796d243cba38cfc0a5b0131d3", "", new object[0], null, null); }
        }
        /// <summary>
        /// Derives straight from HashScheme, so it has no CreateHashAlgorithm hook; its members
        /// delegate to SLMRuntime.ExecuteMethod like the others.
        /// </summary>
        class SimpleScheme : HashScheme
        {
            private readonly QD2020_6e3db keyMaterial;
            public SimpleScheme(QD2020_6e3db material) { keyMaterial = material; }
            public override byte Id
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return (byte)SLMRuntime.ExecuteMethod(this, "e622998c14544aabb2e369d649e94490", "", new object[0], null, null); }
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override byte[] Encode(string text, string key) { return (byte[])SLMRuntime.ExecuteMethod(this, "515f3585f97d4fffa24b9437575073a8", "", new object[]{text, key}, null, null); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override string Decode(byte[] data, string key) { return (string)SLMRuntime.ExecuteMethod(this, "5f494077ace94a9da04f6c9c5db31349", "", new object[]{data, key}, null, null); }
        }
        private QD2020_6e3db keyMaterial;
        private HashScheme[] schemes;
        private HashScheme currentScheme;
        /// <summary>
        /// Static, so null goes to ExecuteMethod in place of an instance; the object result is cast
        /// to HooksCipher.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HooksCipher Create(QD2020_6e3db material) { return (HooksCipher)SLMRuntime.ExecuteMethod(null, "e0fb505e31e6458397c2fa31bcde9b9f", "", new object[]{material}, null, null); }
        internal byte[] DecodeValue(byte[] data)
        {
            // The plaintext must be exactly headerLength + valueDepth = 32 bytes; a 31- or 33-byte
            // result gives null instead of an exception.
            int headerLength = 16;
            int valueDepth = 16;
            byte[] decrypted = Decrypt(data);
            if (decrypted.Length != headerLength + valueDepth) return null;
            byte[] header = new byte[] { 239, 255, 0, 200, 210, 50, 138, 239, 50, 143, 135, 93, 222, 173, 192, 222 };
            for (int i = 0; i < headerLength; i++) if (decrypted[i] != header[i]) return null;
            var valueBlock = new byte[valueDepth];
            // Copies bytes 16 through 31 into a fresh array, so the returned value does not share
            // storage with the decrypted buffer.
            for (int i = 0; i < valueDepth; i++) valueBlock[i] = decrypted[i + headerLength];
            return valueBlock;
        }
        internal byte[] EncodeFields(string[] fields)
        {
            int headerLength = 16;
            // Any count other than four returns null before anything is encrypted; a null array
            // throws NullReferenceException on Length.
            if (fields.Length != 4) return null;
            // Joins the fields with single spaces. String concatenation turns null elements into
            // empty text, and ASCII encoding replaces non-ASCII characters. For example,
            // {"a","bc","d","e"} gives "a bc d e", 8 bytes, so the buffer below is 24 bytes.
            byte[] valueBlock = Encoding.ASCII.GetBytes(fields[0] + " " + fields[1] + " " + fields[2] + " " + fields[3]);
            // This prefix differs from the one DecodeValue checks.
            byte[] header = new byte[] { 210, 255, 93, 200, 210, 239, 138, 239, 50, 0, 192, 192, 222, 173, 35, 255 };
            var decrypted = new byte[valueBlock.Length + headerLength];
            for (int i = 0; i < headerLength; i++) decrypted[i] = header[i];
            for (int i = 0; i < valueBlock.Length; i++) decrypted[i + headerLength] = valueBlock[i];
            return Encrypt(decrypted);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] Encrypt(byte[] data) { return (byte[])SLMRuntime.ExecuteMethod(this, "e9ab1f0a17184a9ebf37788c44beef95", "", new object[]{data}, null, null); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] Decrypt(byte[] data) { return (byte[])SLMRuntime.ExecuteMethod(this, "7c240e994dd34de78a5f4cafea3a918e", "", new object[]{data}, null, null); }
    }
}
