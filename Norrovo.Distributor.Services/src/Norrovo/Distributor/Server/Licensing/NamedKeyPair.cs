/*
 * Holds a named pair of key data objects, built either from a name and two keys or by loading
 * serialized bytes. Reading expects a header, then the name in plain form, then both keys inside a
 * decrypting transform. That transform's key is derived from the name's ASCII bytes, so the name
 * must be read before the keys. IsPrivate reflects only the primary key.
 */
using System;
using System.Text;

namespace Norrovo.Distributor.Server.Licensing
{
    internal class NamedKeyPair : DataObjectBase
    {
        private KeyData primaryKey;
        private KeyData secondaryKey;
        private string name;

        internal const int PrimaryKeySize = 2048;
        internal const int SecondaryKeySize = 2048;

        /// <summary>
        /// Throws ArgumentException when the name is null or empty, or when either key is null.
        /// </summary>
        internal NamedKeyPair(string name, KeyData primaryKey, KeyData secondaryKey)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("{CFEB2E03-9DF9-42e9-8B4B-D1CD50E0BF70}");
            }
            if (primaryKey == null)
            {
                throw new ArgumentException("{6BFABFBB-ADE4-4d3d-93A0-33F770E4C8AF}");
            }
            if (secondaryKey == null)
            {
                throw new ArgumentException("{513917E6-975A-4445-8609-502315879B5B}");
            }
            this.name = name;
            this.primaryKey = primaryKey;
            this.secondaryKey = secondaryKey;
        }

        internal NamedKeyPair(byte[] data)
        {
            Load(data);
        }

        internal KeyData PrimaryKey
        {
            get { return primaryKey; }
        }

        internal KeyData SecondaryKey
        {
            get { return secondaryKey; }
        }

        internal string Name
        {
            get { return name; }
        }

        internal bool IsPrivate
        {
            get { return primaryKey.IsPrivate; }
        }

        public override void ReadFrom(DataReader reader)
        {
            ReadHeader(reader);
            name = reader.ReadString();
            reader.BeginTransform(CreateTransform(TransformMode.Decrypt));
            primaryKey = new KeyData(reader);
            secondaryKey = new KeyData(reader);
            reader.EndTransform();
        }

        private IDataTransform CreateTransform(TransformMode mode)
        {
            return new SymmetricTransform(KeyDerivation.DeriveKey(GetNameBytes(name)), mode);
        }

        private static byte[] GetNameBytes(string value)
        {
            // Encoding.ASCII turns each non-ASCII character into '?', so names that differ only in
            // such characters derive the same key.
            return Encoding.ASCII.GetBytes(value);
        }
    }
}
