/*
 * Base class for signed records. Subclasses supply the field layout through nqe and nqf, the
 * signature encoding through ips and ipr, and a verifier factory through nqg. Reading and writing
 * go through bvc and bvd, which add an optional version header and blob according to the oli and
 * olj flags. ContentView reruns bvc and bvd without the signature to produce the bytes the
 * signature covers. bvl passes those bytes and the stored signature to the verifier, and bve
 * throws when bvl fails.
 */
using Microsoft.Licensing;
using System;

internal abstract class Uo2020_6e3db : SerializableBase
{
    private byte[] rawContent;
    private byte[] signature = new byte[0];
    
    public byte[] bed
    {
        get
        {
            return this.signature;
        }
        protected set
        {
            this.signature = value;
        }
    }
    
    public bool bee
    {
        get
        {
            // Null and zero-length signatures both count as unsigned.
            return ((this.signature != null) 
                        && (this.signature.Length != 0));
        }
    }
    
    public sealed override void Process(BinaryObjectWriter writer)
    {
        this.bvd(writer, true);
    }
    
    public sealed override void Handle(BinaryObjectReader reader)
    {
        this.bvc(reader, true);
    }
    
    public void bvc(BinaryObjectReader reader, bool readSignature)
    {
        if (this.oli)
        {
            this.wfh(reader);
        }
        if (this.olj)
        {
            // The raw blob is kept so a signed object can later be written back byte for byte.
            rawContent = reader.ReadBlob();
        }
        this.nqe(reader);
        if (this.olj)
        {
            reader.EndBlob();
        }
        if (readSignature)
        {
            this.ips(reader);
        }
    }
    
    public void bvd(BinaryObjectWriter writer, bool writeSignature)
    {
        bool hasSignature = this.bee;
        if (hasSignature)
        {
            writer.EnableBinaryCompatibility();
        }
        if (this.oli)
        {
            this.bjv(writer);
        }
        try
        {
            if (this.olj)
            {
                writer.BeginBlob();
            }
            // A signed object that was read as a blob replays the captured bytes instead of
            // re-encoding, so the content stays exactly what the signature covered. Unsigned or
            // newly built objects are encoded afresh by nqf.
            if ((!hasSignature 
                        || (rawContent == null)))
            {
                this.nqf(writer);
            }
            else
            {
                writer.ActiveWriter.Write(rawContent);
            }
            if (this.olj)
            {
                writer.EndBlob();
            }
            if (writeSignature)
            {
                this.ipr(writer);
            }
        }
        finally
        {
            // Binary compatibility is switched off in finally, so a failing nqf or signature write
            // does not leave the writer in that mode.
            if (hasSignature)
            {
                writer.DisableBinaryCompatibility();
            }
        }
    }
    
    public SerializableBase bef
    {
        get
        {
            return new ContentView(this);
        }
    }
    
    public virtual void bvk(UR2020_6e3db signer)
    {
        // Signing is unsupported unless a subclass overrides this.
        throw new NotSupportedException();
    }
    
    public void bve(UR2020_6e3db verifier)
    {
        if (!this.bvl(verifier))
        {
            throw new InvalidDigitalSignatureException();
        }
    }
    
    public virtual bool bvl(UR2020_6e3db verifier)
    {
        string keyName;
        // Without a verifier, an empty key name is passed to nqg, and each subclass decides how to
        // treat it.
        if ((verifier == null))
        {
            keyName = string.Empty;
        }
        else
        {
            keyName = verifier.abi;
        }
        // The verifier is disposed after the check, including when the check throws.
        using (UZ2020_6e3db signatureVerifier = this.nqg(keyName))
        {
            byte[] content = this.GetContentBytes();
            bool isValid = signatureVerifier.yks(content, this.signature);
            return isValid;
        }
    }
    
    protected virtual bool oli
    {
        get
        {
            return true;
        }
    }
    
    protected virtual void ipr(BinaryObjectWriter writer)
    {
        writer.WriteArrayWithTypes(this.signature);
    }
    
    protected virtual void ips(BinaryObjectReader reader)
    {
        this.signature = ((byte[])(reader.ReadArray(typeof(byte))));
    }
    
    protected abstract void nqe(BinaryObjectReader reader);
    
    protected abstract void nqf(BinaryObjectWriter writer);
    
    protected virtual bool olj
    {
        get
        {
            return false;
        }
    }
    
    protected abstract UZ2020_6e3db nqg(string keyName);
    
    private byte[] GetContentBytes()
    {
        return this.bef.bkb();
    }

    private class ContentView : SerializableBase
    {
        private readonly Uo2020_6e3db owner;
        
        public ContentView(Uo2020_6e3db owner)
        {
            this.owner = owner;
        }
        
        public override void Process(BinaryObjectWriter writer)
        {
            this.owner.bvd(writer, false);
        }
        
        public override void Handle(BinaryObjectReader reader)
        {
            this.owner.bvc(reader, false);
        }
    }
}
