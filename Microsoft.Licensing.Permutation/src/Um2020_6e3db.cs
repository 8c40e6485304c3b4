/*
 * Identifies a license store by type and name. It serializes as a version header, then the type as
 * a single byte, then the name, and Handle reads the same sequence back.
 */
using System;
using Microsoft.Licensing;
using MsUtil=Microsoft.Licensing.Utils;


internal class Um2020_6e3db : SerializableBase
{
    private LicenseStoreType storeType;
    private string storeName;
    
    public Um2020_6e3db()
    {
    }
    
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
    public Um2020_6e3db(LicenseStoreType storeType, string storeName)
    {
        // A null or empty name is rejected with an exception whose message is an identifier
        // string. The byte-array constructor skips this check.
        if (string.IsNullOrEmpty(storeName) == true)
        {
            throw new Exception("{A73A0500-466B-4A6B-A05E-790E414E14B7}");
        }
        this.storeType = storeType;
        this.storeName = storeName;
    }
    
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
    public Um2020_6e3db(byte[] data)
    {
        this.DeserializeFromBytes(data);
    }
    
    public LicenseStoreType yql
    {
        get
        {
            return storeType;
        }
    }
    
    public string yqm
    {
        get
        {
            return storeName;
        }
    }
    
    public override void Process(BinaryObjectWriter writer)
    {
        this.WriteVersion(writer);
        // The single-byte write must match ReadByteValue in Handle.
        writer.WriteValue(((byte)(storeType)));
        writer.WriteValue(storeName);
    }
    
    public override void Handle(BinaryObjectReader reader)
    {
        this.ReadVersion(reader);
        storeType = ((LicenseStoreType)(reader.ReadByteValue()));
        storeName = reader.ReadString();
    }
}
