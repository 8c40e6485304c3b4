/*
 * Base for objects that write themselves with a leading version string and can be copied or saved
 * through DataSerializer. WriteVersion writes the stored version when the writer preserves
 * versions, and otherwise the current one from CurrentVersionProvider. Clone round-trips through
 * bytes, so every subclass needs a public constructor that takes a byte array.
 */
using System;
using System.Collections;
using System.IO;

namespace Norrovo.Distributor.Server.Licensing
{
    internal abstract partial class VersionedDataObject : DataObjectBase, IDataWritable, IDataCloneable
    {
        public abstract void WriteTo(DataWriter writer);

        protected void WriteVersion(DataWriter writer)
        {
            if (writer.PreserveVersion)
            {
                WriteVersionString(writer, StoredVersion);
                return;
            }
            WriteVersionString(writer, CurrentVersionProvider.Invoke());
        }

        protected static void WriteDictionary(DataWriter writer, IDictionary dictionary)
        {
            DataSerializer.WriteDictionary(writer, dictionary);
        }

        protected static void WriteCollection(DataWriter writer, ICollection collection)
        {
            DataSerializer.WriteCollection(writer, collection);
        }

        protected bool IsBuildAtLeast(DataWriter writer, int build)
        {
            return StoredVersion.Build >= build;
        }

        protected bool IsVersionAtLeast(DataWriter writer, Version version)
        {
            return StoredVersion >= version;
        }

        private static void WriteVersionString(DataWriter writer, Version version)
        {
            // Version.ToString gives only the components that were set, such as 1.2 or 1.2.3.4.
            writer.WriteString(version.ToString());
        }

        public virtual object Clone()
        {
            return Activator.CreateInstance(GetType(), new object[] { ToBytes() });
        }

        public byte[] ToBytes()
        {
            return DataSerializer.Serialize(this);
        }

        public void Save(Stream stream)
        {
            DataSerializer.Serialize(stream, this);
        }
    }
}
