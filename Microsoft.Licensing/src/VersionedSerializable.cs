/*
 * Base for objects that read themselves from a BinaryObjectReader in Handle and track a data
 * format version. Version returns the version that was set or read, and otherwise asks
 * VersionProvider, which defaults to the current assembly version. ReadHelpers passes a
 * container's version to nested elements through SetVersion.
 */
using System;
using System.Collections;
using System.IO;

internal abstract class VersionedSerializable : IActivationHandler
{
    private Version m_version;
    private VersionProviderDelegate m_versionProvider;

    public abstract void Handle(BinaryObjectReader reader);

    public VersionedSerializable()
    {
        // Set in the constructor so Version has a fallback before any version is set or read.
        VersionProvider = () => AssemblyVersionInfo.CurrentVersion;
    }

    public void DeserializeFromStream(Stream stream)
    {
        ReadHelpers.Deserialize(stream, this);
    }

    public void DeserializeFromBytes(byte[] data)
    {
        ReadHelpers.DeserializeBytes(data, this);
    }

    public Version Version
    {
        get
        {
            if (m_version != null)
                return m_version;
            return VersionProvider();
        }
    }

    public VersionProviderDelegate VersionProvider
    {
        get { return m_versionProvider; }
        set { m_versionProvider = value; }
    }

    public void SetVersion(Version version)
    {
        m_version = version;
    }

    protected Version ReadVersion(BinaryObjectReader reader)
    {
        // Parsed with the Version constructor, which throws on malformed text; once read, it takes
        // precedence over the provider.
        string text = reader.ReadString();
        m_version = new Version(text);
        return m_version;
    }

    protected static T[] ReadVersionedArray<T>(BinaryObjectReader reader, Version version)
    {
        return ReadHelpers.ReadVersionedArray<T>(reader, version);
    }

    protected static T[] ReadArray<T>(BinaryObjectReader reader)
    {
        return ReadHelpers.ReadArray<T>(reader);
    }

    protected static void ReadDictionary(BinaryObjectReader reader, Type keyType, Type valueType, IDictionary dictionary)
    {
        ReadHelpers.ReadDictionary(reader, keyType, valueType, dictionary);
    }

    protected bool IsBuildAtLeast(int build)
    {
        return Version.Build >= build;
    }

    protected bool IsVersionAtLeast(Version version)
    {
        return Version >= version;
    }

    public delegate Version VersionProviderDelegate();
}
