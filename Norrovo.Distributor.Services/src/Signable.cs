/*
 * Base for objects that read themselves from the binary format and must know which format version
 * they are reading. A version set by SetVersion or ReadVersion wins; otherwise the VersionSource
 * delegate supplies one, by default VD2072_6e3db.buu. Subclasses read their fields in ssu and can
 * branch with IsAtLeastBuild or IsAtLeastVersion.
 */
using System;
using System.IO;
using Microsoft.Licensing.Utils;

abstract class Signable : Vq2072_6e3db
{
    private Version version;

    public abstract void ssu(BinaryDeserializer reader);

    public delegate Version VersionProvider();

    private VersionProvider versionSource;

    public Signable()
    {
        this.VersionSource = () => VD2072_6e3db.buu;
    }

    public void Load(Stream stream)
    {
        BinaryReadHelper.Deserialize(stream, this);
    }

    public void Load(byte[] data)
    {
        BinaryReadHelper.Deserialize(data, this);
    }

    public Version EffectiveVersion
    {
        get
        {
            if (version != null)
                return version;
            return VersionSource();
        }
    }

    public VersionProvider VersionSource
    {
        get { return versionSource; }
        private set { versionSource = value; }
    }

    public void SetVersion(Version value)
    {
        version = value;
    }

    protected Version ReadVersion(BinaryDeserializer reader)
    {
        // Reads a version string and keeps it as this object's version; a string that Version
        // cannot parse throws.
        string temp = reader.ReadString();
        version = new Version(temp);
        return version;
    }

    protected static T[] ReadArray<T>(BinaryDeserializer reader, Version itemVersion)
    {
        return BinaryReadHelper.ReadArray<T>(reader, itemVersion);
    }

    protected static T[] ReadArray<T>(BinaryDeserializer reader)
    {
        return BinaryReadHelper.ReadArray<T>(reader);
    }

    protected static void ReadDictionary(BinaryDeserializer reader, Type keyType, Type valueType, System.Collections.IDictionary target)
    {
        BinaryReadHelper.ReadDictionary(reader, keyType, valueType, target);
    }

    protected bool IsAtLeastBuild(int build)
    {
        bool check = EffectiveVersion.Build < build;
        return !check;
    }

    protected bool IsAtLeastVersion(Version minimum)
    {
        // Uses Version ordering, so 1.2.3 against a minimum of 1.2 gives true.
        bool check = EffectiveVersion < minimum;
        return !check;
    }
}
