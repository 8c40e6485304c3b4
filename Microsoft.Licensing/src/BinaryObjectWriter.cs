/*
 * Writes values into a binary stream in the layout BinaryObjectReader reads: primitives through
 * BinaryWriter, DateTime and TimeSpan as Int64 ticks, decimals as four Int32 parts, and arrays
 * behind a LengthSize-wide prefix. BeginBlob pushes a frame with its own MemoryStream so later
 * writes are buffered there. EndBlob takes those bytes, can transform them, pops the frame and
 * writes them as one byte array into the enclosing frame or the base stream. A counted flag on the
 * inherited context turns on compatibility mode for serializers. Writes go through CurrentWriter,
 * the innermost frame's writer or else the base writer.
 */
using System;
using System.IO;
using Microsoft.Licensing.Utils;

internal class BinaryObjectWriter : SerializationContext, IDisposable
{
    /// <summary>
    /// Flag name counted in the inherited StringCounter; SerializableBase.WriteVersion reads it
    /// through IsBinaryCompatible.
    /// </summary>
    private const string KeepBinaryCompatibilityFlag = "KeepBinaryCompatibility";

    private readonly BinaryWriter m_writer;

    /// <summary>
    /// The default constructor writes to a new MemoryStream, which GetWrittenBytes can copy out
    /// later.
    /// </summary>
    public BinaryObjectWriter() : this(new MemoryStream())
    {
    }

    public BinaryObjectWriter(Stream stream)
    {
        m_writer = new BinaryWriter(stream);
    }

    public void BeginBlob(ITransformer transform)
    {
        MemoryStream stream = new MemoryStream();
        // Each BeginBlob needs exactly one EndBlob; blobs may nest, and each frame buffers its
        // writes separately.
        streams.PushWriter(new BinaryWriter(stream), transform, stream);
    }

    public void BeginBlob()
    {
        BeginBlob(null);
    }

    public void EndBlob()
    {
        BinaryWriter writer = streams.Current.Writer;
        // Flushing first ensures everything written to the frame has reached its MemoryStream
        // before the bytes are copied.
        writer.Flush();
        byte[] data = CopyBytes(streams.Current.Stream);
        // The transform is taken from the frame before PopStream closes its stream. The array is
        // written after the pop, so it lands in the enclosing frame as the length-prefixed array
        // ReadBlobWithTransform expects.
        if (streams.Current.Transform != null)
            data = streams.Current.Transform.Transform(data);
        streams.PopStream();
        WriteArray(data, typeof(byte));
    }

    /// <summary>
    /// GetBuffer can be longer than the data, so only Length bytes are copied; 10 bytes written
    /// into a 256-byte buffer give a 10-byte result.
    /// </summary>
    private static byte[] CopyBytes(MemoryStream stream)
    {
        byte[] data = new byte[stream.Length];
        Array.Copy(stream.GetBuffer(), 0, data, 0, (int)stream.Length);
        return data;
    }

    public BinaryWriter ActiveWriter
    {
        get { return CurrentWriter; }
    }

    public void WriteByteArray(byte[] data)
    {
        WriteArray(data, typeof(byte));
    }

    public void WriteArray(Array array, Type elementType)
    {
        int length = array.Length;
        // Uses the same LengthSize width that BinaryObjectReader.ReadArray reads, so writer and
        // reader must have the same width pushed for each array.
        switch (LengthSize)
        {
            case 1:
                CurrentWriter.Write((byte)length);
                break;
            case 2:
                CurrentWriter.Write((short)length);
                break;
            case 4:
                CurrentWriter.Write(length);
                break;
            default:
                throw new GenException("Invalid object length size {0}", new object[] { LengthSize });
        }

        // Byte arrays go out in one call; other arrays go element by element through
        // WritePrimitive with the declared element type.
        if (elementType == typeof(byte))
        {
            CurrentWriter.Write((byte[])array);
            return;
        }

        for (int i = 0; i < length; i++)
        {
            object item = array.GetValue(i);
            WritePrimitive(item, elementType);
        }
    }

    /// <summary>
    /// Unlike WriteArray, the count is always a 4-byte Int32 whatever LengthSize is, and each
    /// element is written by its own runtime type with no type code stored.
    /// </summary>
    public void WriteArrayWithTypes(Array array)
    {
        int length = array.Length;
        CurrentWriter.Write(length);
        for (int i = 0; i < length; i++)
        {
            object item = array.GetValue(i);
            WritePrimitive(item, item.GetType());
        }
    }

    public void WriteValue(object value)
    {
        if (value == null)
            throw new GenException("Value can't be null");
        // The runtime type decides the encoding, so a boxed int writes four bytes and a boxed long
        // eight.
        WritePrimitive(value, value.GetType());
    }

    public void WritePrimitive(object value, Type type)
    {
        int typeCode = ReadHelpers.GetTypeCodeValue(type);
        // The custom TimeSpan code lies outside TypeCode, so it is handled before the switch.
        if (typeCode == ReadHelpers.TimeSpanTypeCode)
        {
            CurrentWriter.Write(((TimeSpan)value).Ticks);
            return;
        }

        switch ((TypeCode)typeCode)
        {
            case TypeCode.Boolean:
                CurrentWriter.Write((bool)value);
                return;
            case TypeCode.Byte:
                CurrentWriter.Write((byte)value);
                return;
            case TypeCode.Char:
                CurrentWriter.Write((char)value);
                return;
            case TypeCode.Decimal:
                {
                    // GetBits returns three ints for the 96-bit integer and one for scale and
                    // sign; the reader rebuilds the value from the same order.
                    int[] bits = decimal.GetBits((decimal)value);
                    for (int i = 0; i < 4; i++)
                    {
                        CurrentWriter.Write(bits[i]);
                    }
                    return;
                }
            case TypeCode.Double:
                CurrentWriter.Write((double)value);
                return;
            case TypeCode.Int16:
                CurrentWriter.Write((short)value);
                return;
            case TypeCode.Int32:
                CurrentWriter.Write((int)value);
                return;
            case TypeCode.Int64:
                CurrentWriter.Write((long)value);
                return;
            case TypeCode.SByte:
                CurrentWriter.Write((sbyte)value);
                return;
            case TypeCode.Single:
                CurrentWriter.Write((float)value);
                return;
            case TypeCode.String:
                // A null element of a string array passed to WriteArray reaches this branch and is
                // written as an empty string, so it reads back as "" and not null.
                if (value == null)
                {
                    CurrentWriter.Write(string.Empty);
                    return;
                }
                CurrentWriter.Write((string)value);
                return;
            case TypeCode.UInt16:
                CurrentWriter.Write((ushort)value);
                return;
            case TypeCode.UInt32:
                CurrentWriter.Write((uint)value);
                return;
            case TypeCode.UInt64:
                CurrentWriter.Write((ulong)value);
                return;
            case TypeCode.DateTime:
                // Only ticks are stored, so DateTime.Kind is not kept.
                CurrentWriter.Write(((DateTime)value).Ticks);
                return;
        }
        // Reached for types whose code is Object, Empty or DBNull, such as Guid or arrays.
        throw new GenException("Type [{0}] is not a primitive type", new object[] { type });
    }

    public void WriteTypedValue(object value)
    {
        // The type code goes out as a boxed Int32 ahead of the value, the pair that
        // ReadTypedObject reads back.
        WriteValue(ReadHelpers.GetTypeCodeValue(value.GetType()));
        WriteValue(value);
    }

    public void WriteGuid(Guid value)
    {
        // Written as a length-prefixed 16-byte array, matching ReadGuid.
        byte[] bytes = value.ToByteArray();
        WriteByteArray(bytes);
    }

    public void Dispose()
    {
        // Closes at most one still-open blob, writing its bytes into the enclosing frame, then
        // flushes the base writer. The base stream is not closed, so callers such as
        // SerializeToBytes can still read it.
        if (streams.CurrentWriter != null)
            EndBlob();
        m_writer.Flush();
    }

    public void EnableBinaryCompatibility()
    {
        // Calls are counted: each Enable adds one and each Disable removes one, so compatibility
        // stays on until every Enable is matched.
        SetFlag(KeepBinaryCompatibilityFlag);
    }

    public void DisableBinaryCompatibility()
    {
        ClearFlag(KeepBinaryCompatibilityFlag);
    }

    public bool IsBinaryCompatible
    {
        get { return IsFlagSet(KeepBinaryCompatibilityFlag); }
    }

    public byte[] GetWrittenBytes()
    {
        // Works only when the base stream is a MemoryStream, as with the default constructor;
        // bytes inside a still-open blob are not included until EndBlob writes them out.
        m_writer.Flush();
        MemoryStream stream = m_writer.BaseStream as MemoryStream;
        if (stream == null)
            throw new GenException("Cannot obtain data, the underlying stream is not MemoryStream");
        return CopyBytes(stream);
    }

    private BinaryWriter CurrentWriter
    {
        get { return streams.CurrentWriter ?? m_writer; }
    }
}
