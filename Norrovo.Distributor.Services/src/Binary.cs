/*
 * Reads and writes a compact little-endian binary format on top of BinaryReader and BinaryWriter.
 * It covers primitive values, DateTime and TimeSpan as ticks, length-prefixed arrays and byte
 * blocks, and nested frames. BinarySerializer and BinaryDeserializer share a base that keeps a
 * stack of prefix widths, a set of named flags and a stack of frames. Every read or write goes to
 * the top frame's reader or writer, or to the base one when no frame is open. On the writing side
 * a frame collects bytes in its own MemoryStream; when it ends, the bytes can pass through a
 * transform and are emitted as one length-prefixed block, which the reading side reverses.
 * BinaryWriteHelper and BinaryReadHelper dispatch whole objects, collections and dictionaries by
 * type, so each write and its matching read must use the same order and the same prefix width.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Licensing.Utils;

class BinarySerializerBase
{
    /// <summary>
    /// Prefix width in bytes, used when no width has been pushed.
    /// </summary>
    private const int DefaultLengthSize = 4;

    #region Instructions to serialiser

    /// <summary>
    /// Widths nest, so each push must be paired with PopLengthSize or later arrays keep the inner
    /// width. Only 1, 2 and 4 are accepted by ReadArray and WriteArray; any other value is stored
    /// but fails at the next array.
    /// </summary>
    public void PushLengthSize(int size)
    {
        lengthSizes.Push(size);
    }

    /// <summary>
    /// Popping when nothing has been pushed is ignored, so the width stays at the default of 4.
    /// </summary>
    public void PopLengthSize()
    {
        if (this.lengthSizes.Count > 0)
            this.lengthSizes.Pop();
    }

    /// <summary>
    /// length size in bytes
    /// </summary>
    protected int LengthSize
    {
        // Reads the top of the width stack without removing it; with an empty stack this yields 4.
        get
        {
            if (lengthSizes.Count > 0)
                return this.lengthSizes.Peek();

            return DefaultLengthSize;
        }
    }

    public void SetFlag(string flag)
    {
        this.flags.mjm(flag);
    }

    public void ClearFlag(string flag)
    {
        this.flags.mjn(flag);
    }

    public bool HasFlag(string flag)
    {
        return this.flags.mjo(flag);
    }
    #endregion Instructions to serialiser

    private readonly Vz2072_6e3db flags = new Vz2072_6e3db();

    /// <summary>
    /// Shared frame stack; the derived reader and writer resolve their current stream from its top
    /// entry.
    /// </summary>
    internal readonly FrameStack frames = new FrameStack();

    private readonly Stack<int> lengthSizes = new Stack<int>();

    /// <summary>
    /// The innermost open frame is on top and takes all reads or writes until it is popped.
    /// </summary>
    internal class FrameStack
    {
        private readonly Stack<Frame> stack = new Stack<Frame>();

        public void PushWriter(BinaryWriter writer, VX2072_6e3db transform, MemoryStream stream)
        {
            stack.Push(new Frame { Stream = stream, Writer = writer, Transform = transform });
        }

        public void PushReader(BinaryReader reader, VX2072_6e3db transform, MemoryStream stream)
        {
            stack.Push(new Frame { Stream = stream, Reader = reader, Transform = transform });
        }

        /// <summary>
        /// Closes the popped frame's MemoryStream, so any reader or writer over it can no longer be
        /// used. Throws InvalidOperationException when no frame is open.
        /// </summary>
        public void Pop()
        {
            var stream = stack.Pop().Stream;
            if (stream != null)
                stream.Close();
        }

        #region  Properties

        /// <summary>
        /// Unlike Reader and Writer, this throws when the stack is empty, so callers need an open
        /// frame. Frame is a struct and the caller gets a copy, but its Stream, Writer and
        /// Transform still refer to the same objects.
        /// </summary>
        public Frame Current
        {
            get
            {
                return stack.Peek();
            }
        }

        /// <summary>
        /// Null when no frame is open, which lets CurrentReader fall back to the base reader. A
        /// writing frame also yields null here, since it carries only a writer.
        /// </summary>
        public BinaryReader Reader
        {
            get
            {
                if (stack.Count == 0)
                    return null;
                return stack.Peek().Reader;
            }
        }

        public BinaryWriter Writer
        {
            get
            {
                if (stack.Count == 0)
                    return null;
                return stack.Peek().Writer;
            }
        }
        #endregion Properties
    }

    /// <summary>
    /// Holds one frame's MemoryStream, the reader or the writer over it (only one of them is set),
    /// and the optional transform applied when the frame is opened or closed.
    /// </summary>
    internal struct Frame
    {
        private System.IO.MemoryStream stream;
        public MemoryStream Stream
        {
            get { return stream; }
            set { stream = value; }
        }

        private System.IO.BinaryReader reader;
        public BinaryReader Reader
        {
            get { return reader; }
            set { reader = value; }
        }

        private System.IO.BinaryWriter writer;
        public BinaryWriter Writer
        {
            get { return writer; }
            set { writer = value; }
        }

        private VX2072_6e3db transform;
        public VX2072_6e3db Transform
        {
            get { return transform; }
            set { transform = value; }
        }
    }
}

sealed class BinaryDeserializer : BinarySerializerBase, IDisposable
{
    /// <summary>
    ///  1024 * 1024 1Mb
    /// </summary>
    private readonly int maxLength = 1048576;

    private readonly BinaryReader reader;

    #region constructors

    public BinaryDeserializer(byte[] data)
        : this(new MemoryStream(data))
    {
    }

    /// <summary>
    /// Reads from the given stream whenever no frame is open; Dispose does not close this stream.
    /// </summary>
    public BinaryDeserializer(Stream stream)
    {
        reader = new BinaryReader(stream);
    }

    #endregion constructors

    #region Private methods

    /// <summary>
    /// Reads in the next stream, pushing it onto the stack
    /// </summary>
    /// <returns></returns>
    public byte[] BeginFrame()
    {
        return BeginFrame(null);
    }

    /// <summary>
    /// Reads one length-prefixed byte block from the current reader, so the block can itself sit
    /// inside an enclosing frame. If a transform is given, its tnv is applied to the bytes, and a
    /// reader over the result becomes the current reader until EndFrame. The returned array is the
    /// same one the frame reads from.
    /// </summary>
    public byte[] BeginFrame(VX2072_6e3db transform)
    {
        byte[] bytes = (byte[])ReadArray(typeof(byte));
        if (transform != null)
            bytes = transform.tnv(bytes);

        MemoryStream ms = new MemoryStream(bytes);
        frames.PushReader(new BinaryReader(ms), transform, ms);

        return bytes;
    }

    /// <summary>
    /// Reading then continues from the enclosing frame or the base stream, which BeginFrame already
    /// moved past the whole block. Each call must pair with a BeginFrame.
    /// </summary>
    public void EndFrame()
    {
        this.frames.Pop();
    }

    #endregion Private methods

    #region Misc api

    public BinaryReader Reader
    {
        get
        {
            return this.CurrentReader;
        }

    }

    /// <summary>
    /// Stream of the current frame, or the base stream when no frame is open.
    /// </summary>
    public Stream BaseStream
    {
        get
        {
            return this.Reader.BaseStream;
        }
    }

    #endregion Misc api

    #region Api

    public byte[] ReadBytes()
    {
        return (byte[])ReadArray(typeof(byte));
    }

    /// <summary>
    /// read array
    /// </summary>
    /// <returns></returns>
    public Array ReadArray(Type elementType)
    {
        Array array;
        int count = 0;
        BinaryReader br = this.CurrentReader;

        // The count prefix follows LengthSize: one unsigned byte (0 to 255), a signed Int16 or an
        // Int32, all little-endian. With width 2, the bytes 03 00 give count 3. An Int16 above
        // 32767 reads back negative and is rejected below.
        switch (this.LengthSize)
        {
            case 1:
                count = br.ReadByte();
                break;
            case 2:
                count = br.ReadInt16();
                break;
            case 4:
                count = br.ReadInt32();
                break;
            default:
                throw new GenException("Invalid object length size {0}", this.LengthSize);
        }

        // A count of 0 yields an empty array; a count of 2,000,000 exceeds 1048576 and throws.
        if (count < 0 || count > maxLength)
        {
            throw new GenException("Invalid input data stream (" + count + " exceeds limit of " + maxLength + ")");
        }

        array = Array.CreateInstance(elementType, count);

        // Any element type other than byte is read one value at a time with ReadValue. It must
        // therefore be a type ReadValue handles, and elements carry no type code of their own.
        if (elementType == typeof(byte))
        {
            // A single Read call may return fewer than count bytes, so reading continues until the
            // array is filled; a stream that ends early raises EndOfStreamException.
            int offset = 0;
            while (offset < count)
            {
                int read = br.Read((byte[])array, offset, count - offset);
                if (read <= 0)
                    throw new EndOfStreamException();
                offset += read;
            }
        }
        else
        {
            //simple value type

            for (int i = 0; i < count; i++)
            {
                object val = ReadValue(elementType);
                array.SetValue(val, i);
            }
        }

        return array;
    }

    /// <summary>
    /// Deserialise an object, we write the type code first, so we can read without type information
    /// 
    /// Allows Read and Write to operate over and above calling members
    /// </summary>
    /// <returns></returns>
    ///<exception cref="GenException">
    ///  if unknown typecode
    /// </exception>
    public object ReadTypedObject()
    {
        // The type code is stored as an Int32 ahead of the value, as WriteTypedValue writes it.
        object valO = ReadValue(typeof(int));

        if (valO == null || !(valO is int))
            throw new GenException("Fatal: failed to read TypeCode value");

        int val = (int)valO;
        return ReadValue(val);
    }

    public object ReadValue(Type type)
    {
        return ReadValue(BinaryReadHelper.GetTypeCode(type));
    }

    /// <summary>
    /// Only the listed codes are accepted; anything else, including Object and DBNull, throws.
    /// Widths follow BinaryReader: Decimal takes 16 bytes as four Int32 parts in decimal.GetBits
    /// order, and String is a 7-bit-encoded length followed by UTF-8 bytes.
    /// </summary>
    public object ReadValue(int typeCode)
    {
        switch ((TypeCode)typeCode)
        {
            case TypeCode.Boolean:
                return this.CurrentReader.ReadBoolean();
            case TypeCode.Byte:
                return this.CurrentReader.ReadByte();
            case TypeCode.Char:
                return this.CurrentReader.ReadChar();
            case TypeCode.Decimal:
                {
                    int[] bits = new int[4];
                    bits[0] = this.CurrentReader.ReadInt32();
                    bits[1] = this.CurrentReader.ReadInt32();
                    bits[2] = this.CurrentReader.ReadInt32();
                    bits[3] = this.CurrentReader.ReadInt32();
                    return new decimal(bits);
                }
            case TypeCode.Double:
                return this.CurrentReader.ReadDouble();
            case TypeCode.Int16:
                return this.CurrentReader.ReadInt16();
            case TypeCode.Int32:
                return this.CurrentReader.ReadInt32();
            case TypeCode.Int64:
                return this.CurrentReader.ReadInt64();
            case TypeCode.SByte:
                return this.CurrentReader.ReadSByte();
            case TypeCode.Single:
                return this.CurrentReader.ReadSingle();
            case TypeCode.String:
                return this.CurrentReader.ReadString();
            case TypeCode.UInt16:
                return this.CurrentReader.ReadUInt16();
            case TypeCode.UInt32:
                return this.CurrentReader.ReadUInt32();
            case TypeCode.UInt64:
                return this.CurrentReader.ReadUInt64();
            // Only the ticks are stored, so the DateTime comes back with DateTimeKind.Unspecified.
            case TypeCode.DateTime:
                long valL = this.CurrentReader.ReadInt64();
                return new DateTime(valL);
            // 1024 lies outside the values of the TypeCode enum, so TimeSpan cannot collide with a
            // built-in code.
            case (TypeCode)BinaryReadHelper.TimeSpanTypeCode:
                return new TimeSpan(this.CurrentReader.ReadInt64());
            default:
                throw new GenException("Invalid TypeCode [{0}]", typeCode);
        }
    }

    /// <remarks>
    /// Value Boolean
    /// </remarks>
    public bool ReadBoolean()
    {
        return this.CurrentReader.ReadBoolean();
    }

    /// <remarks>
    /// Value String
    /// </remarks>
    public string ReadString()
    {
        return this.CurrentReader.ReadString();
    }

    /// <remarks>
    /// Value Int16
    /// </remarks>
    public int ReadInt16()
    {
        return this.CurrentReader.ReadInt16();
    }

    /// <remarks>
    /// Value Int32
    /// </remarks>
    public int ReadInt32()
    {
        return this.CurrentReader.ReadInt32();
    }

    /// <remarks>
    /// Value Int64
    /// </remarks>
    public long ReadInt64()
    {
        return this.CurrentReader.ReadInt64();
    }

    /// <remarks>
    /// Value UInt16
    /// </remarks>
    public int ReadUInt16()
    {
        return this.CurrentReader.ReadUInt16();
    }

    /// <remarks>
    /// Value UInt32
    /// </remarks>
    public uint ReadUInt32()
    {
        return this.CurrentReader.ReadUInt32();
    }

    /// <remarks>
    /// Value UInt64
    /// </remarks>
    public ulong ReadUInt64()
    {
        return this.CurrentReader.ReadUInt64();
    }

    /// <remarks>
    /// Value Char
    /// </remarks>
    public char ReadChar()
    {
        return this.CurrentReader.ReadChar();
    }

    /// <remarks>
    /// Value Single
    /// </remarks>
    public float ReadSingle()
    {
        return this.CurrentReader.ReadSingle();
    }

    /// <remarks>
    /// Value Double
    /// </remarks>
    public double ReadDouble()
    {
        return this.CurrentReader.ReadDouble();
    }

    /// <remarks>
    /// Value Byte
    /// </remarks>
    public byte ReadByte()
    {
        return this.CurrentReader.ReadByte();
    }

    /// <remarks>
    /// Value Bytes
    /// </remarks>
    public byte[] ReadRawBytes(int count)
    {
        // Reads count bytes with no prefix; BinaryReader.ReadBytes returns fewer when the stream
        // ends first.
        return this.CurrentReader.ReadBytes(count);
    }

    /// <remarks>
    /// Value Guid
    /// </remarks>
    public Guid ReadGuid()
    {
        // The Guid is a length-prefixed byte block, as WriteGuid writes it; a block whose length
        // is not 16 makes the Guid constructor throw.
        byte[] bytes = this.ReadBytes();
        return new Guid(bytes);
    }

    /// <remarks>
    /// Value TimeSpan
    /// </remarks>
    public TimeSpan ReadTimeSpan()
    {
        return (TimeSpan)ReadValue(typeof(TimeSpan));
    }

    /// <remarks>
    /// Value DateTime
    /// </remarks>
    public DateTime ReadDateTime()
    {
        return (DateTime)ReadValue(typeof(DateTime));
    }
    #endregion Api

    #region IDisposable Members

    /// <summary>
    /// Neither the base stream nor any open frame is closed here, so the caller keeps ownership of
    /// the stream.
    /// </summary>
    public void Dispose()
    {
    }

    #endregion

    /// <summary>
    /// How far till the end of the underlying stream
    /// </summary>
    public int Remaining()
    {
        // Current frame's stream length minus position, or the base stream's when no frame is
        // open. For a frame of 10 bytes after 4 have been read this gives 6. The base stream must
        // support Length and Position.
        return (int)this.CurrentReader.BaseStream.Length - (int)this.CurrentReader.BaseStream.Position;
    }

    #region Private accessors
    private System.IO.BinaryReader CurrentReader
    {
        get
        {
            // The innermost open frame's reader wins; the reader over the constructor's stream is
            // used only when no frame is open.
            return (this.frames.Reader ?? reader);
        }
    }
    #endregion
}

static class BinaryReadHelper
{
    /// <summary>
    /// Written in place of a TypeCode for TimeSpan, which Type.GetTypeCode reports as Object.
    /// </summary>
    internal const int TimeSpanTypeCode = 1024;

    /// <summary>
    ///  1024 * 1024 1Mb
    /// </summary>
    private const int MaxArrayLength = 1048576;

    /// <summary>
    /// Deserialise the generic types
    /// </summary>
    public static T[] ReadArray<T>(BinaryDeserializer reader)
    {
        return ReadArray<T>(reader, null);
    }

    /// <summary>
    /// Unlike BinaryDeserializer.ReadArray, the count here is always an Int32 whatever the
    /// LengthSize, matching WriteCollection. Each element goes through ReadObject, and a non-null
    /// version is given to each Signable element before it reads itself.
    /// </summary>
    public static T[] ReadArray<T>(BinaryDeserializer reader, Version version)
    {
        int count = reader.ReadInt32();

        if (count < 0 || count > MaxArrayLength)
        {
            throw new GenException("Invalid input data stream (" + count + " exceeds limit of " + MaxArrayLength + ")");
        }

        var array = new T[count];

        if (count != 0)
        {
            var type = typeof(T);
            // Worked out once for the element type rather than once per element.
            var isSimpleType = IsSimpleType(type);
            for (int i = 0; i < count; i++)
            {
                object val = ReadObject(reader, type, version, isSimpleType);

                array[i] = (T)val;
            }
        }

        return array;
    }

    /// <summary>
    /// The Int32 count is followed by alternating keys and values, as WriteDictionary writes them.
    /// Entries are added in stream order, and a key already present makes target.Add fail as that
    /// dictionary's Add does.
    /// </summary>
    public static void ReadDictionary(BinaryDeserializer reader, Type keyType, Type valueType, IDictionary target)
    {
        int lc = reader.ReadInt32();
        for (int i = 0; i < lc; i++)
        {
            object key = ReadObject(reader, keyType, null);
            object val = ReadObject(reader, valueType, null);

            target.Add(key, val);
        }
    }

    /// <summary>
    /// The target reads itself through ssu. The stream is left open because the deserializer's
    /// Dispose does nothing.
    /// </summary>
    public static void Deserialize(Stream stream, Vq2072_6e3db target)
    {
        using (BinaryDeserializer bs = new BinaryDeserializer(stream))
        {
            target.ssu(bs);
        }
    }

    public static void Deserialize(byte[] data, Vq2072_6e3db target)
    {
        using (var ms = new MemoryStream(data))
        {
            Deserialize(ms, target);
        }
    }

    /// <summary>
    /// Reads Length bytes from the current position, so the stream must be seekable; disposing the
    /// BinaryReader also closes the stream.
    /// </summary>
    public static byte[] ReadAllBytes(Stream stream)
    {
        using (var br = new BinaryReader(stream))
        {
            return br.ReadBytes((int)stream.Length);
        }
    }

    public static object ReadObject(BinaryDeserializer reader, Type type, Version version)
    {
        return ReadObject(reader, type, version, IsSimpleType(type));
    }

    /// <summary>
    /// Simple types are read as bare values. Types assignable to Vq2072_6e3db are created through a
    /// public parameterless constructor and read themselves. Arrays use the deserializer's
    /// length-prefixed ReadArray, and any other type throws.
    /// </summary>
    public static object ReadObject(BinaryDeserializer reader, Type type, Version version, bool isSimpleType)
    {
        if (isSimpleType)
        {
            return reader.ReadValue(type);
        }
        else if (typeof(Vq2072_6e3db).IsAssignableFrom(type))
        {
            Vq2072_6e3db aob = System.Activator.CreateInstance(type) as Vq2072_6e3db;
            if (aob == null)
            {
                throw new GenException("Object of type [{0}] is not [{1}]"
                , type
                , typeof(Vq2072_6e3db));
            }
            else
            {
                // The version is set before ssu runs, so version checks made while reading see it.
                if (version != null)
                {
                    Signable af = aob as Signable;
                    if (af != null)
                    {
                        af.SetVersion(version);
                    }
                }

                aob.ssu(reader);
                return aob;
            }
        }
        else if (typeof(Array).IsAssignableFrom(type))
        {
            return reader.ReadArray(type.GetElementType());
        }
        else
        {
            throw new GenException("Can't read object of type [{0}]"
            , type);
        }
    }

    /// <summary>
    /// ReadValue and WriteValue reject Object, which is what Type.GetTypeCode gives for TimeSpan,
    /// so TimeSpan gets its own code first.
    /// </summary>
    public static int GetTypeCode(Type type)
    {
        //timespan is special..
        if (type == typeof(TimeSpan))
            return TimeSpanTypeCode;

        TypeCode ot = Type.GetTypeCode(type);
        return (int)ot;
    }

    internal static bool IsSimpleType(Type type)
    {
        // DateTime and TimeSpan are added to what VJ2072_6e3db.vhh accepts because WriteValue
        // writes both as ticks.
        return VJ2072_6e3db.vhh(type) || type == typeof(DateTime) || type == typeof(TimeSpan);
    }
}

static class BinaryWriteHelper
{
    /// <summary>
    /// Layout is an Int32 count written through WriteValue, then each element through WriteObject,
    /// which BinaryReadHelper.ReadArray&lt;T&gt; reads back. A null element throws.
    /// </summary>
    public static void WriteCollection(BinarySerializer writer, ICollection collection)
    {
        writer.WriteValue(collection.Count);
        foreach (object child in collection)
        {
            WriteObject(writer, child);
        }
    }

    public static void WriteDictionary(BinarySerializer writer, IDictionary dictionary)
    {
        writer.WriteValue(dictionary.Count);

        // Copying into a SortedList orders entries by key, so equal dictionaries give the same
        // bytes. The keys must be comparable with one another, or SortedList throws
        // InvalidOperationException.
        foreach (DictionaryEntry de in new SortedList(dictionary))
        {
            WriteObject(writer, de.Key);
            WriteObject(writer, de.Value);
        }
    }

    /// <summary>
    /// Disposing the serializer ends any open top frame and flushes, but leaves the stream open.
    /// </summary>
    public static void Serialize(Stream stream, VU2072_6e3db source)
    {
        using (BinarySerializer bs = new BinarySerializer(stream))
        {
            source.vgo(bs);
        }
    }

    public static byte[] ToBytes(VU2072_6e3db source)
    {
        using (var ms = new MemoryStream())
        {
            // Dispose inside Serialize has already flushed, and the MemoryStream is still open, so
            // ToArray returns every written byte.
            Serialize(ms, source);
            var bytes = ms.ToArray();
            return bytes;
        }
    }

    /// <summary>
    /// Simple values are written bare, with no type code, so the reader must know each type.
    /// VU2072_6e3db values write themselves through vgo. Arrays use WriteArray with the current
    /// LengthSize prefix.
    /// </summary>
    public static void WriteObject(BinarySerializer writer, object value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("oObj", "Can't be null");
        }
        else if (BinaryReadHelper.IsSimpleType(value.GetType()))
        {
            writer.WriteValue(value);
            return;
        }

        VU2072_6e3db gs = value as VU2072_6e3db;
        if (gs != null)
        {
            gs.vgo(writer);
            return;
        }

        Array ar = value as Array;
        if (ar != null)
        {
            writer.WriteArray(ar, ar.GetType().GetElementType());
            return;
        }

        throw new GenException("Can't write object [{0}]"
        , value);
    }
}

class BinarySerializer : BinarySerializerBase, IDisposable
{
    #region constructors

    public BinarySerializer()
        : this(new MemoryStream())
    {
    }

    public BinarySerializer(Stream stream)
    {
        this.writer = new BinaryWriter(stream);
    }
    #endregion constructors

    #region Private methods

    /// <summary>
    /// Later writes go into a new MemoryStream until EndFrame; frames nest, each inside the one
    /// below it.
    /// </summary>
    public void BeginFrame(VX2072_6e3db transform)
    {
        MemoryStream memoryStream = new MemoryStream();
        frames.PushWriter(new BinaryWriter(memoryStream), transform, memoryStream);
    }

    public void BeginFrame()
    {
        this.BeginFrame(null);
    }

    /// <summary>
    /// Flushes the frame's writer, copies its bytes, applies the transform's tnv if there is one,
    /// and pops the frame before writing. Popping first matters: WriteArray then targets the
    /// enclosing frame or the base writer, not the frame being closed. The block gets the current
    /// LengthSize prefix, as BeginFrame on the reading side expects.
    /// </summary>
    public void EndFrame()
    {
        BinaryWriter frameWriter = this.frames.Current.Writer;
        frameWriter.Flush();

        byte[] bytes = ToArray(frames.Current.Stream);

        if (frames.Current.Transform != null)
        {
            bytes = frames.Current.Transform.tnv(bytes);
        }

        this.frames.Pop();
        WriteArray(bytes, typeof(byte));
    }

    private static byte[] ToArray(MemoryStream stream)
    {
        // GetBuffer can be longer than the data, so only Length bytes are copied.
        byte[] bytes = new byte[stream.Length];
        Array.Copy(stream.GetBuffer(), 0, bytes, 0, (int)stream.Length);
        return bytes;
    }
    #endregion Private methods

    #region API

    public BinaryWriter Writer
    {
        get
        {
            return CurrentWriter;
        }
    }
    #endregion Api

    public void WriteBytes(byte[] bytes)
    {
        WriteArray(bytes, typeof(byte));
    }

    public void WriteArray(Array array, Type elementType)
    {
        var length = array.Length;

        // The prefix width must match the reader's, and the length must fit in it: at most 255 for
        // width 1 and 32767 for width 2.
        switch (this.LengthSize)
        {
            case 1:
                {
                    this.CurrentWriter.Write((byte)length);
                    break;
                }
            case 2:
                {
                    this.CurrentWriter.Write((short)length);
                    break;
                }
            case 4:
                {
                    this.CurrentWriter.Write(length);
                    break;
                }
            default:
                {
                    throw new GenException("Invalid object length size {0}", this.LengthSize);
                }
        }

        // Other elements are written bare by the declared element type, so every element must be a
        // simple value of that type.
        if (elementType == typeof(byte))
        {
            this.CurrentWriter.Write((byte[])array);
        }
        else
        {
            for (int i = 0; i < length; i++)
            {
                object toWrite = array.GetValue(i);
                WriteValue(toWrite, elementType);
            }
        }
    }

    /// <summary>
    /// Here the count is always an Int32, and each element is written by its runtime type with no
    /// type code, so the reader must know the sequence of types. A null element throws when GetType
    /// is called on it.
    /// </summary>
    public void WriteMixedArray(Array array)
    {
        //probably use the non generic version as we don't know its element type
        var count = array.Length;
        this.CurrentWriter.Write(count);

        for (int i = 0; i < count; i++)
        {
            object toWrite = array.GetValue(i);
            WriteValue(toWrite, toWrite.GetType());
        }
    }

    public void WriteValue(object value)
    {
        if (value == null)
            throw new GenException("Value can't be null");
        WriteValue(value, value.GetType());
    }

    /// <summary>
    /// Mirrors BinaryDeserializer.ReadValue, with the same codes, widths and order for each type.
    /// </summary>
    public void WriteValue(object value, Type type)
    {
        switch ((TypeCode)BinaryReadHelper.GetTypeCode(type))
        {
            case TypeCode.Boolean:
                this.CurrentWriter.Write((bool)value);
                break;
            case TypeCode.Byte:
                this.CurrentWriter.Write((byte)value);
                break;
            case TypeCode.Char:
                this.CurrentWriter.Write((char)value);
                break;
            case TypeCode.Decimal:
                {
                    int[] bits = decimal.GetBits((decimal)value);
                    for (int i = 0; i < 4; i++)
                    {
                        this.CurrentWriter.Write(bits[i]);
                    }
                    break;
                }
            case TypeCode.Double:
                this.CurrentWriter.Write((double)value);
                break;
            case TypeCode.Int16:
                this.CurrentWriter.Write((short)value);
                break;
            case TypeCode.Int32:
                this.CurrentWriter.Write((int)value);
                break;
            case TypeCode.Int64:
                this.CurrentWriter.Write((long)value);
                break;
            case TypeCode.SByte:
                this.CurrentWriter.Write((sbyte)value);
                break;
            case TypeCode.Single:
                this.CurrentWriter.Write((float)value);
                break;
            case TypeCode.String:
                // This branch sees null only through this two-argument overload; a null string is
                // then written as empty and reads back as "".
                if (value == null)
                {
                    this.CurrentWriter.Write(string.Empty);
                }
                else
                {
                    this.CurrentWriter.Write((string)value);
                }
                break;
            case TypeCode.UInt16:
                this.CurrentWriter.Write((ushort)value);
                break;
            case TypeCode.UInt32:
                this.CurrentWriter.Write((uint)value);
                break;
            case TypeCode.UInt64:
                this.CurrentWriter.Write((ulong)value);
                break;
            case TypeCode.DateTime:
                {
                    // Only ticks are written, so the Kind is not kept.
                    long valL = ((DateTime)value).Ticks;
                    this.CurrentWriter.Write(valL);
                    break;
                }
            case (TypeCode)BinaryReadHelper.TimeSpanTypeCode:
                this.CurrentWriter.Write(((TimeSpan)value).Ticks);
                break;
            default:
                {
                    throw new GenException("Type [{0}] is not a primitive type", type);
                }
        }
    }

    public void WriteTypedValue(object value)
    {
        // The Int32 type code comes first so ReadTypedObject can read the value without being told
        // its type.
        this.WriteValue(BinaryReadHelper.GetTypeCode(value.GetType()));
        this.WriteValue(value);
    }

    public void WriteGuid(Guid value)
    {
        // Written as 16 bytes behind the current length prefix, which ReadGuid reads back.
        byte[] bytes = value.ToByteArray();
        WriteBytes(bytes);
    }

    #region IDisposable Members

    /// <summary>
    /// If frames are open, only the top one is ended and written into the one below, and deeper
    /// frames stay open. The base writer is flushed, but its stream is not closed.
    /// </summary>
    public void Dispose()
    {
        if (frames.Writer != null)
            EndFrame();

        this.writer.Flush();
    }

    #endregion

    public void EnableBinaryCompatibility()
    {
        // Sets a named flag in the base class; nothing in this class changes its output because of
        // it.
        SetFlag("KeepBinaryCompatibility");
    }

    public void DisableBinaryCompatibility()
    {
        ClearFlag("KeepBinaryCompatibility");
    }

    public bool KeepsBinaryCompatibility
    {
        get
        {
            return HasFlag("KeepBinaryCompatibility");
        }
    }

    /// <summary>
    /// Only works against MemoryStream
    /// </summary>
    public byte[] GetBytes()
    {
        // Bytes still held in open frames are not included, since they reach the base stream only
        // at EndFrame.
        this.writer.Flush();

        MemoryStream ms = writer.BaseStream as System.IO.MemoryStream;
        if (ms == null)
            throw new GenException("Cannot obtain data, the underlying stream is not MemoryStream");

        return ToArray(ms);
    }
    #region Private accessors
    private System.IO.BinaryWriter CurrentWriter
    {
        get
        {
            return (this.frames.Writer ?? writer);
        }
    }
    #endregion

    private readonly System.IO.BinaryWriter writer;
}
