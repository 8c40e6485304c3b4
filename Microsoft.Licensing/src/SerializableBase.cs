/*
 * Base for objects that write themselves in Process and read themselves in the Handle method
 * inherited from VersionedSerializable. WriteVersion stores the version as a string. It writes the
 * object's own version in compatibility mode and the provider's version otherwise. CreateCopy
 * builds a copy by round-tripping the object through its serialized bytes.
 */
using System;
using System.Collections;
using System.IO;

internal abstract class SerializableBase : VersionedSerializable, IActivationStep
{
    public abstract void Process(BinaryObjectWriter writer);

    protected void WriteVersion(BinaryObjectWriter writer)
    {
        // In compatibility mode the version set earlier or read from data is written back, so the
        // output keeps the format it came in. Otherwise VersionProvider's current version is
        // written.
        if (writer.IsBinaryCompatible)
        {
            WriteVersionString(writer, Version);
            return;
        }
        WriteVersionString(writer, VersionProvider());
    }

    protected static void WriteDictionaryEntries(BinaryObjectWriter writer, IDictionary dictionary)
    {
        WriteHelpers.WriteDictionary(writer, dictionary);
    }

    protected static void WriteCollectionEntries(BinaryObjectWriter writer, ICollection collection)
    {
        WriteHelpers.WriteCollection(writer, collection);
    }

    /// <summary>
    /// The writer argument is not consulted; the check uses this object's Version.
    /// </summary>
    protected bool HasBuildAtLeast(BinaryObjectWriter writer, int build)
    {
        return Version.Build >= build;
    }

    protected bool HasVersionAtLeast(BinaryObjectWriter writer, Version version)
    {
        return Version >= version;
    }

    private static void WriteVersionString(BinaryObjectWriter writer, Version version)
    {
        writer.WriteValue(version.ToString());
    }

    public virtual object CreateCopy()
    {
        // The concrete type needs a constructor taking a byte[], which receives this object's
        // serialized bytes.
        return Activator.CreateInstance(GetType(), new object[] { ToBytes() });
    }

    public byte[] ToBytes()
    {
        return WriteHelpers.SerializeToBytes(this);
    }

    /// <summary>
    /// Same as ToBytes but with compatibility mode on, so WriteVersion keeps this object's Version.
    /// </summary>
    public byte[] ToCompatibleBytes()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            WriteHelpers.SerializeWithCompatibility(stream, this);
            return stream.ToArray();
        }
    }

    public void WriteToStream(Stream stream)
    {
        WriteHelpers.Serialize(stream, this);
    }

    protected SerializableBase()
    {
    }
}
