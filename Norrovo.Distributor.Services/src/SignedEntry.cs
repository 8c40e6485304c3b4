/*
 * Holds a record read from one length-prefixed frame: an id, a name, a description, a revision
 * number, payload and signature bytes, and a tag. Id, Revision, Tag, Payload and Signature are set
 * only by reading, while Name and Description can be changed afterwards.
 */
using Microsoft.Licensing;

sealed class SignedEntry : Signable
{
    private string id;

    public string Id
    {
        get
        {
            return id;
        }
    }

    private string name;

    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }

    private string description;

    public string Description
    {
        get
        {
            return description;
        }
        set
        {
            description = value;
        }
    }

    private int revision;

    public int Revision
    {
        get
        {
            return revision;
        }
    }

    private string tag;

    public string Tag
    {
        get
        {
            return tag;
        }
    }

    private byte[] payload;

    public byte[] Payload
    {
        get
        {
            return payload;
        }
    }

    private byte[] signature;

    public byte[] Signature
    {
        get
        {
            return signature;
        }
    }

    public override void ssu(BinaryDeserializer reader)
    {
        // Fields must be read in this order, matching how they were written. BeginFrame reads the
        // whole block up front, so any bytes after the tag are skipped when the frame ends, while
        // reading past the block's end throws.
        reader.BeginFrame();
        this.id = reader.ReadString();
        this.name = reader.ReadString();
        this.description = reader.ReadString();
        this.revision = reader.ReadInt32();
        // Payload and signature are byte blocks with the current LengthSize prefix, each at most
        // 1048576 bytes.
        this.payload = reader.ReadBytes();
        this.signature = reader.ReadBytes();
        this.tag = reader.ReadString();
        reader.EndFrame();
    }
}
