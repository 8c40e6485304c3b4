/*
 * Reads values back from a binary stream in the layout BinaryObjectWriter produces: primitives,
 * strings, DateTime and TimeSpan as Int64 ticks, decimals as four Int32 parts, and arrays behind a
 * length prefix. Every read goes through CurrentReader. That is the reader of the innermost blob
 * frame on the inherited stream stack, or the reader over the constructor's stream when no frame
 * is open. ReadBlob reads a length-prefixed byte array, can transform it, and pushes a reader over
 * the result, so later reads consume the blob until EndBlob pops it. The width of array length
 * prefixes comes from the inherited LengthSize.
 */
using System;
using System.IO;
using Microsoft.Licensing.Utils;

internal sealed class BinaryObjectReader : SerializationContext, IDisposable
{
    private readonly BinaryReader m_reader;
    /// <summary>
    /// Upper bound of 1,048,576 elements for any array length read from the stream; ReadArray and
    /// ReadHelpers.ReadVersionedArray reject larger or negative counts before allocating.
    /// </summary>
    private readonly int m_maxArrayLength = 1048576;

    /// <summary>
    /// The byte array is wrapped in a MemoryStream that becomes the base reader.
    /// </summary>
    public BinaryObjectReader(byte[] data) : this(new MemoryStream(data))
    {
    }

    public BinaryObjectReader(Stream stream)
    {
        m_reader = new BinaryReader(stream);
    }

    public byte[] ReadBlob()
    {
        return ReadBlobWithTransform(null);
    }

    public byte[] ReadBlobWithTransform(ITransformer transform)
    {
        // The outer array is read from whatever reader is current, so blobs can nest inside blobs.
        byte[] data = (byte[])ReadArray(typeof(byte));
        if (transform != null)
            data = transform.Transform(data);
        MemoryStream stream = new MemoryStream(data);
        // The transform runs before the frame is pushed, so later reads and the returned array
        // both see the transformed bytes. Each ReadBlob must be matched by one EndBlob; until then
        // reads come only from this frame and do not fall through to the outer stream.
        streams.PushReader(new BinaryReader(stream), transform, stream);
        return data;
    }

    public void EndBlob()
    {
        // Pops the innermost frame and closes its MemoryStream; reads then resume from the
        // enclosing frame or the base reader.
        streams.PopStream();
    }

    public BinaryReader ActiveReader
    {
        get { return CurrentReader; }
    }

    /// <summary>
    /// Exposed so ReadHelpers can apply the same limit to counts it reads itself.
    /// </summary>
    internal int MaxArrayLength
    {
        get { return m_maxArrayLength; }
    }

    public Stream ActiveStream
    {
        get { return ActiveReader.BaseStream; }
    }

    public byte[] ReadByteArray()
    {
        return (byte[])ReadArray(typeof(byte));
    }

    public Array ReadArray(Type elementType)
    {
        int length;
        BinaryReader reader = CurrentReader;
        // A width of 1 reads an unsigned byte (0 to 255), 2 a signed Int16 and 4 an Int32; any
        // other configured width throws before anything is consumed.
        switch (LengthSize)
        {
            case 1:
                length = reader.ReadByte();
                break;
            case 2:
                length = reader.ReadInt16();
                break;
            case 4:
                length = reader.ReadInt32();
                break;
            default:
                throw new GenException("Invalid object length size {0}", new object[] { LengthSize });
        }

        // Example: a 4-byte prefix of 2,000,000 exceeds 1,048,576 and throws here, before
        // Array.CreateInstance allocates. A 2-byte prefix of 0xFFFF reads as -1 and fails the same
        // check.
        if (length < 0 || length > m_maxArrayLength)
            throw new GenException("Invalid input data stream (" + length + " exceeds limit of " + m_maxArrayLength + ")");

        Array result = Array.CreateInstance(elementType, length);
        if (elementType == typeof(byte))
        {
            // Read may return fewer bytes than length, so reading goes on until the array is
            // full; a stream that ends early raises EndOfStreamException.
            int offset = 0;
            while (offset < length)
            {
                int read = reader.Read((byte[])result, offset, length - offset);
                if (read <= 0)
                    throw new EndOfStreamException();
                offset += read;
            }
        }
        else
        {
            // Other element types are read one at a time through ReadValue, so only types
            // ReadValueOfTypeCode accepts work; any other type throws on the first element. A
            // length of 0 returns an empty array without touching the stream.
            for (int i = 0; i < length; i++)
            {
                object item = ReadValue(elementType);
                result.SetValue(item, i);
            }
        }
        return result;
    }

    public object ReadTypedObject()
    {
        // The leading code is itself an Int32, matching what BinaryObjectWriter.WriteTypedValue
        // writes before the value.
        object typeCode = ReadValue(typeof(int));
        if (typeCode == null || !(typeCode is int))
            throw new GenException("Fatal: failed to read TypeCode value");
        return ReadValueOfTypeCode((int)typeCode);
    }

    public object ReadValue(Type type)
    {
        // ReadHelpers.GetTypeCodeValue gives TimeSpan its custom code and every other type its
        // TypeCode.
        return ReadValueOfTypeCode(ReadHelpers.GetTypeCodeValue(type));
    }

    public object ReadValueOfTypeCode(int typeCode)
    {
        // This check comes before the switch because the custom TimeSpan code lies outside the
        // TypeCode enum; the value is an Int64 tick count.
        if (typeCode == ReadHelpers.TimeSpanTypeCode)
            return new TimeSpan(CurrentReader.ReadInt64());

        switch ((TypeCode)typeCode)
        {
            case TypeCode.Boolean:
                return CurrentReader.ReadBoolean();
            case TypeCode.Byte:
                return CurrentReader.ReadByte();
            case TypeCode.Char:
                return CurrentReader.ReadChar();
            case TypeCode.Decimal:
                {
                    // Four Int32 parts in the order decimal.GetBits produces, rebuilt with the
                    // decimal(int[]) constructor.
                    int[] bits = new int[4];
                    bits[0] = CurrentReader.ReadInt32();
                    bits[1] = CurrentReader.ReadInt32();
                    bits[2] = CurrentReader.ReadInt32();
                    bits[3] = CurrentReader.ReadInt32();
                    return new decimal(bits);
                }
            case TypeCode.Double:
                return CurrentReader.ReadDouble();
            case TypeCode.Int16:
                return CurrentReader.ReadInt16();
            case TypeCode.Int32:
                return CurrentReader.ReadInt32();
            case TypeCode.Int64:
                return CurrentReader.ReadInt64();
            case TypeCode.SByte:
                return CurrentReader.ReadSByte();
            case TypeCode.Single:
                return CurrentReader.ReadSingle();
            case TypeCode.String:
                return CurrentReader.ReadString();
            case TypeCode.UInt16:
                return CurrentReader.ReadUInt16();
            case TypeCode.UInt32:
                return CurrentReader.ReadUInt32();
            case TypeCode.UInt64:
                return CurrentReader.ReadUInt64();
            case TypeCode.DateTime:
                // Only ticks are stored, so the DateTime comes back with Kind Unspecified.
                return new DateTime(CurrentReader.ReadInt64());
        }
        // Reached for Empty, Object, DBNull and any code the switch does not list.
        throw new GenException("Invalid TypeCode [{0}]", new object[] { typeCode });
    }

    public bool ReadBool()
    {
        return CurrentReader.ReadBoolean();
    }

    public string ReadString()
    {
        return CurrentReader.ReadString();
    }

    public int ReadInt16()
    {
        // ReadInt16 and ReadUInt16 widen their 16-bit values to int.
        return CurrentReader.ReadInt16();
    }

    public int ReadInt32()
    {
        return CurrentReader.ReadInt32();
    }

    public long ReadInt64()
    {
        return CurrentReader.ReadInt64();
    }

    public int ReadUInt16()
    {
        return CurrentReader.ReadUInt16();
    }

    public uint ReadUInt32()
    {
        return CurrentReader.ReadUInt32();
    }

    public ulong ReadUInt64()
    {
        return CurrentReader.ReadUInt64();
    }

    public char ReadChar()
    {
        return CurrentReader.ReadChar();
    }

    public float ReadSingle()
    {
        return CurrentReader.ReadSingle();
    }

    public double ReadDouble()
    {
        return CurrentReader.ReadDouble();
    }

    public byte ReadByteValue()
    {
        return CurrentReader.ReadByte();
    }

    public byte[] ReadByteRange(int count)
    {
        // No length prefix is read; BinaryReader.ReadBytes returns a shorter array if the current
        // stream ends before count bytes.
        return CurrentReader.ReadBytes(count);
    }

    public Guid ReadGuid()
    {
        // The bytes come as a length-prefixed array to match BinaryObjectWriter.WriteGuid; the
        // Guid constructor requires exactly 16 of them.
        byte[] bytes = ReadByteArray();
        return new Guid(bytes);
    }

    public TimeSpan ReadTimeSpan()
    {
        return (TimeSpan)ReadValue(typeof(TimeSpan));
    }

    public DateTime ReadDateTime()
    {
        return (DateTime)ReadValue(typeof(DateTime));
    }

    /// <summary>
    /// Nothing is released here, so the stream passed to the constructor stays open and remains the
    /// caller's to close.
    /// </summary>
    public void Dispose()
    {
    }

    public int RemainingBytes()
    {
        // Measured on the current frame's stream, so inside a blob it counts only what is left of
        // that blob.
        return (int)CurrentReader.BaseStream.Length - (int)CurrentReader.BaseStream.Position;
    }

    private BinaryReader CurrentReader
    {
        // Frames pushed by ReadBlob carry a reader; with no frame open the stack returns null and
        // the base reader is used.
        get { return streams.CurrentReader ?? m_reader; }
    }
}
