/*
 * Describes a license record (product, edition, store, dates, flags, usage limits, a
 * case-insensitive property table and name/value attributes) and defines its binary layout for the
 * signed-record base class. Because both layout flags are on, the base wraps the fields in a
 * version header and a blob. nqe and nqf read and write the fields in exactly mirrored order,
 * including placeholder values that are written and then discarded on read. Later fields sit
 * behind version checks at the end of the stream. The signature check hashes the content with MD5
 * or SHA-1, chosen by the stored version.
 */
using Microsoft.Licensing;
using MsUtil=Microsoft.Licensing.Utils;


[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
internal class UM2020_6e3db : Uo2020_6e3db
{
    private string licenseId = string.Empty;
    private int sequenceNumber = -1;
    private string productId = string.Empty;
    private string productVersion = string.Empty;
    private string productName = string.Empty;
    private string editionName = string.Empty;
    /// <summary>
    /// Starts at level value 1 rather than the enum's zero value. Streams that fail the version
    /// check in nqe keep this default.
    /// </summary>
    private LicenseLevel licenseLevel = ((LicenseLevel)(1));
    private EvaluationReminderType reminderType;
    private LicenseStoreType storeType;
    private string storeLocation = string.Empty;
    private System.DateTime issueDate = System.DateTime.MinValue;
    private System.DateTime expirationDate = System.DateTime.MinValue;
    private bool isTrial;
    private bool isActivated;
    private bool isLocked;
    private bool isOffline;
    private bool reservedFlag;
    private System.Collections.Generic.List<UX2020_6e3db> limits = new System.Collections.Generic.List<UX2020_6e3db>();
    /// <summary>
    /// Keys compare ordinally without regard to case, so "Key" and "key" address the same entry.
    /// Values are raw byte arrays.
    /// </summary>
    private readonly System.Collections.IDictionary properties = new System.Collections.Generic.Dictionary<string, byte[]>(System.StringComparer.OrdinalIgnoreCase);
    private readonly System.Collections.Generic.List<UW2020_6e3db> attributes = new System.Collections.Generic.List<UW2020_6e3db>();
    
    public UM2020_6e3db()
    {
    }
    
    public UM2020_6e3db(byte[] data)
    {
        this.wff(data);
    }
    
    public UM2020_6e3db(BinaryObjectReader reader)
    {
        this.ybt(reader);
    }
    
    public bool oko
    {
        get
        {
            return isActivated;
        }
        set
        {
            isActivated = value;
        }
    }
    
    public int okp
    {
        get
        {
            return sequenceNumber;
        }
        set
        {
            sequenceNumber = value;
        }
    }
    
    public System.Collections.Generic.List<UW2020_6e3db> okq
    {
        get
        {
            return attributes;
        }
    }
    
    public string okr
    {
        get
        {
            return productId;
        }
        set
        {
            productId = value;
        }
    }
    
    public string oks
    {
        get
        {
            return productVersion;
        }
        set
        {
            productVersion = value;
        }
    }
    
    public string okt
    {
        get
        {
            return productName;
        }
        set
        {
            productName = value;
        }
    }
    
    public string oku
    {
        get
        {
            return editionName;
        }
        set
        {
            editionName = value;
        }
    }
    
    public LicenseStoreType okv
    {
        get
        {
            return storeType;
        }
        set
        {
            storeType = value;
        }
    }
    
    public string okw
    {
        get
        {
            return storeLocation;
        }
        set
        {
            storeLocation = value;
        }
    }
    
    public System.DateTime okx
    {
        get
        {
            return issueDate;
        }
        set
        {
            issueDate = value;
        }
    }
    
    public System.DateTime oky
    {
        get
        {
            return expirationDate;
        }
        set
        {
            expirationDate = value;
        }
    }
    
    public bool okz
    {
        get
        {
            return isTrial;
        }
        set
        {
            isTrial = value;
        }
    }
    
    public string ola
    {
        get
        {
            return licenseId;
        }
        set
        {
            licenseId = value;
        }
    }
    
    public bool olb
    {
        get
        {
            return isLocked;
        }
        set
        {
            isLocked = value;
        }
    }
    
    public bool olc
    {
        get
        {
            return isOffline;
        }
        set
        {
            isOffline = value;
        }
    }
    
    public LicenseLevel old
    {
        get
        {
            return licenseLevel;
        }
        set
        {
            licenseLevel = value;
        }
    }
    
    public EvaluationReminderType ole
    {
        get
        {
            return reminderType;
        }
        set
        {
            reminderType = value;
        }
    }
    
    public System.Collections.Generic.List<UX2020_6e3db> olf
    {
        get
        {
            return limits;
        }
    }
    
    /// <summary>
    /// Returns the content bytes without the signature, as produced by the base class's content
    /// view. These are the bytes the signature is checked against.
    /// </summary>
    internal byte[] npy()
    {
        return this.bef.bkb();
    }
    
    /// <summary>
    /// Adds the entry or overwrites an existing one, and the key lookup ignores case.
    /// </summary>
    internal void npz(string key, byte[] value)
    {
        properties[key] = value;
    }
    
    /// <summary>
    /// Through the non-generic IDictionary indexer a missing key yields null instead of throwing,
    /// so callers must handle a null result.
    /// </summary>
    internal byte[] nqa(string key)
    {
        return ((byte[])(properties[key]));
    }
    
    public bool olg
    {
        get
        {
            return this.AnyLimit(limit => limit.crk);
        }
    }
    
    public bool olh
    {
        get
        {
            return this.AnyLimit(limit => limit.crl);
        }
    }
    
    /// <summary>
    /// Returns true at the first matching limit and false for an empty list. olg uses it to ask
    /// whether any limit restricts usage, and olh whether any limit carries an expiration.
    /// </summary>
    private bool AnyLimit(System.Predicate<UX2020_6e3db> predicate)
    {
        foreach (UX2020_6e3db limit in olf)
        {
            if (predicate(limit))
            {
                return true;
            }
        }
        return false;
    }
    
    // We use binary serialization
    // Any change to the layout requires a version update
    //
    protected override void nqe(BinaryObjectReader reader)
    {
        // Each read here pairs with the write at the same position in nqf. Reordering either side
        // shifts every later field.
        this.productId = reader.ReadString();
        this.productVersion = reader.ReadString();
        this.productName = reader.ReadString();
        this.editionName = reader.ReadString();
        this.storeType = ((LicenseStoreType)(reader.ReadInt32()));
        this.storeLocation = reader.ReadString();
        this.issueDate = ((System.DateTime)(reader.ReadValue(typeof(System.DateTime))));
        this.expirationDate = ((System.DateTime)(reader.ReadValue(typeof(System.DateTime))));
        this.limits.AddRange(ReadHelpers.ReadVersionedArray<UX2020_6e3db>(reader, muf));
        VersionedSerializable.wfk(reader, typeof(string), typeof(byte[]), this.properties);
        this.isTrial = reader.ReadBool();
        this.licenseId = reader.ReadString();
        // Reads and discards the field that nqf always writes as an empty string; the read keeps
        // the stream aligned.
        reader.ReadString();
        this.isLocked = reader.ReadBool();
        // This discarded bool matches the constant false written after isLocked. The discarded
        // bool and string further down match the later constant writes.
        reader.ReadBool();
        this.isActivated = reader.ReadBool();
        this.reservedFlag = reader.ReadBool();
        reader.ReadBool();
        reader.ReadString();
        this.sequenceNumber = reader.ReadInt32();
        this.attributes.AddRange(ReadHelpers.ReadArray<UW2020_6e3db>(reader));
        // The level and reminder type are read only when this version check passes; otherwise the
        // defaults remain. The writer gates them on the same version, so both checks must use
        // equal values.
        if (this.wfm(new System.Version("0.0.1305")))
        {
            this.licenseLevel = ((LicenseLevel)(reader.ReadInt32()));
            this.reminderType = ((EvaluationReminderType)(reader.ReadInt32()));
        }
        // The offline flag is the newest field and must stay last. Anything added later needs its
        // own version gate after it, on both sides.
        if (this.wfm(new System.Version("4.0.2013")))
        {
            this.isOffline = reader.ReadBool();
        }
    }
    
    // We use binary serialization
    // Any change to the layout requires a version update
    //
    protected override void nqf(BinaryObjectWriter writer)
    {
        writer.WriteValue(productId);
        writer.WriteValue(productVersion);
        writer.WriteValue(productName);
        writer.WriteValue(editionName);
        writer.WriteValue(((int)(storeType)));
        writer.WriteValue(storeLocation);
        writer.WriteValue(issueDate);
        writer.WriteValue(expirationDate);
        // Limits and attributes are written as collections and properties as a dictionary, and the
        // matching helpers in nqe read them back.
        SerializableBase.bjx(writer, limits);
        SerializableBase.bjw(writer, properties);
        writer.WriteValue(isTrial);
        writer.WriteValue(licenseId);
        // Constant placeholders written here and below keep the layout fixed for readers that skip
        // them.
        writer.WriteValue(string.Empty);
        writer.WriteValue(isLocked);
        writer.WriteValue(false);
        writer.WriteValue(isActivated);
        writer.WriteValue(reservedFlag);
        writer.WriteValue(false);
        writer.WriteValue(string.Empty);
        writer.WriteValue(sequenceNumber);
        SerializableBase.bjx(writer, attributes);
        if (this.bjz(writer, new System.Version("0.0.1305")))
        {
            writer.WriteValue(((int)(licenseLevel)));
            writer.WriteValue(((int)(reminderType)));
        }
        if (this.bjz(writer, new System.Version("4.0.2013")))
        {
            writer.WriteValue(isOffline);
        }
    }
    
    protected override UZ2020_6e3db nqg(string keyName)
    {
        // Builds the verifier for the given key name around a hash algorithm chosen by the stored
        // version.
        return new Uu2020_6e3db(keyName, this.CreateHashAlgorithm());
    }
    
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
    private System.Security.Cryptography.HashAlgorithm CreateHashAlgorithm()
    {
        // Versions below the threshold computed in UsesSha1 fall back to MD5.
        if ((this.UsesSha1() == false))
        {
            return System.Security.Cryptography.MD5.Create();
        }
        System.Security.Cryptography.SHA1 sha1 = new System.Security.Cryptography.SHA1Managed();
        return sha1;
    }
    
    /// <summary>
    /// The threshold depends on the major version: 3.2.1928 when the major version is 3, otherwise
    /// 0.0.1928. For example, 3.1.5000 is below 3.2.1928 and uses MD5, while 4.0.2013 is at or
    /// above 0.0.1928 and uses SHA-1.
    /// </summary>
    private bool UsesSha1()
    {
        System.Version minimumVersion = new System.Version("0.0.1928");
        if ((muf.Major == 3))
        {
            minimumVersion = new System.Version("3.2.1928");
        }
        return (muf >= minimumVersion);
    }
    
    /// <summary>
    /// Both layout flags return true, so the base writes a version header and wraps the content in
    /// a blob. That blob is what lets the base keep the raw bytes and write a signed record back
    /// byte for byte.
    /// </summary>
    protected override bool oli
    {
        get
        {
            return true;
        }
    }
    
    protected override bool olj
    {
        get
        {
            return true;
        }
    }
}
