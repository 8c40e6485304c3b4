using Microsoft.Licensing;
using System;

internal abstract class Uo2020_6e3db : Ek2020_6e3db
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
            return ((this.signature != null) 
                        && (this.signature.Length != 0));
        }
    }
    
    public sealed override void ybu(Ee2020_6e3db writer)
    {
        this.bvd(writer, true);
    }
    
    public sealed override void ybt(EG2020_6e3db reader)
    {
        this.bvc(reader, true);
    }
    
    public void bvc(EG2020_6e3db reader, bool readSignature)
    {
        if (this.oli)
        {
            this.wfh(reader);
        }
        if (this.olj)
        {
            rawContent = reader.sam();
        }
        this.nqe(reader);
        if (this.olj)
        {
            reader.sao();
        }
        if (readSignature)
        {
            this.ips(reader);
        }
    }
    
    public void bvd(Ee2020_6e3db writer, bool writeSignature)
    {
        bool hasSignature = this.bee;
        if (hasSignature)
        {
            writer.gfb();
        }
        if (this.oli)
        {
            this.bjv(writer);
        }
        try
        {
            if (this.olj)
            {
                writer.ger();
            }
            if ((!hasSignature 
                        || (rawContent == null)))
            {
                this.nqf(writer);
            }
            else
            {
                writer.ens.Write(rawContent);
            }
            if (this.olj)
            {
                writer.ges();
            }
            if (writeSignature)
            {
                this.ipr(writer);
            }
        }
        finally
        {
            if (hasSignature)
            {
                writer.gfc();
            }
        }
    }
    
    public Ek2020_6e3db bef
    {
        get
        {
            return new ContentView(this);
        }
    }
    
    public virtual void bvk(UR2020_6e3db signer)
    {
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
        if ((verifier == null))
        {
            keyName = string.Empty;
        }
        else
        {
            keyName = verifier.abi;
        }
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
    
    protected virtual void ipr(Ee2020_6e3db writer)
    {
        writer.gew(this.signature);
    }
    
    protected virtual void ips(EG2020_6e3db reader)
    {
        this.signature = ((byte[])(reader.saq(typeof(byte))));
    }
    
    protected abstract void nqe(EG2020_6e3db reader);
    
    protected abstract void nqf(Ee2020_6e3db writer);
    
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

    private class ContentView : Ek2020_6e3db
    {
        private readonly Uo2020_6e3db owner;
        
        public ContentView(Uo2020_6e3db owner)
        {
            this.owner = owner;
        }
        
        public override void ybu(Ee2020_6e3db writer)
        {
            this.owner.bvd(writer, false);
        }
        
        public override void ybt(EG2020_6e3db reader)
        {
            this.owner.bvc(reader, false);
        }
    }
}
