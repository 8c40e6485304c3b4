/// <summary>
/// Holds a license header's id, name, version, revision, public key, signature and description, all
/// filled by Handle from one blob. Only Name and Version have setters; the other values change only
/// through reading.
/// </summary>
internal sealed class LicenseHeader : VersionedSerializable {
    private string id;
    private string name;
    private string version;
    private int revision;
    private byte[] publicKey;
    private byte[] signature;
    private string description;
    public string Id {
        get {
            return id;
        }
    }
    public string Name {
        get {
            return name;
        }
        set {
            name = value;
        }
    }
    public string Version {
        get {
            return version;
        }
        set {
            version = value;
        }
    }
    public int Revision {
        get {
            return revision;
        }
    }
    public string Description {
        get {
            return description;
        }
    }
    public byte[] PublicKey {
        get {
            return publicKey;
        }
    }
    public byte[] Signature {
        get {
            return signature;
        }
    }
    public override void Handle(BinaryObjectReader reader) {
        // The fields are read in a fixed order between ReadBlob and EndBlob: id, name and version
        // as strings, revision as Int32, key and signature as byte arrays, then description.
        // Changing the order misreads every later field.
        reader.ReadBlob();
        id = reader.ReadString();
        name = reader.ReadString();
        version = reader.ReadString();
        revision = reader.ReadInt32();
        publicKey = reader.ReadByteArray();
        signature = reader.ReadByteArray();
        description = reader.ReadString();
        reader.EndBlob();
    }
    public LicenseHeader() {
    }
}
