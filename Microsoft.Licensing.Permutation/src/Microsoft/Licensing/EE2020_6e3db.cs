using System;
using System.IO;

using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing
{
    /// <summary>
    /// Custom state serializer
    /// </summary>
    internal class Ee2020_6e3db : SerializationContext, IDisposable
    {

        #region Private Members

        /// <summary>
        /// Writer over the outer stream. While a field opened by PutField is active, writes go to
        /// that field's buffer instead (see ActiveWriter).
        /// </summary>
        private readonly BinaryWriter _binaryWriter;

        // Type code used for TimeSpan values
        private const int TimeSpanTypeCode = 1024;

        #endregion

        #region Constructors

        /// <summary>
        /// Writes into a fresh MemoryStream, which lets GetBuffer return the written bytes later.
        /// </summary>
        public Ee2020_6e3db() : this(new MemoryStream())
        {
        }

        /// <summary>
        /// Implements custom state serializer using binary representation
        /// </summary>
        /// <param name="underlyingStream">Underlying stream object</param>
        public Ee2020_6e3db(Stream underlyingStream)
        {
            _binaryWriter = new BinaryWriter(underlyingStream);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Store the next field in the underlying stream, call this before writing any fields. 
        /// </summary>
        /// <param name="encryption">Encryption for the field, or null</param>
        public void PutField(ITransformer encryption)
        {
            // Each field is collected in its own memory buffer so DoneCurrentField can encrypt it
            // as a whole. A null encryption leaves the bytes as written.
            var encryptionStorage = new MemoryStream();
            cqs.bww(new BinaryWriter(encryptionStorage), encryption, encryptionStorage);
        }

        public void PutField()
        {
            PutField(null);
        }

        /// <summary>
        /// Dump encryption (if needed) buffer to the outer stream.
        /// </summary>
        public void DoneCurrentField()
        {
            // Flush first, or bytes still held by the field writer would be missing from the
            // copied buffer.
            var binaryWriter = cqs.pqy.nvt;
            binaryWriter.Flush();

            // The field is encrypted only when the field state carries an encryption object.
            // Otherwise the raw field bytes are written.
            var encryptionStorage = ToByteArray(cqs.pqy.nvr);
            if (cqs.pqy.nvu != null)
                encryptionStorage = cqs.pqy.nvu.uxz(encryptionStorage);

            // Field state is cleared before writing, so the byte array goes to the outer writer
            // and not back into the field buffer.
            cqs.bwy();
            this.PutArray(encryptionStorage, typeof(Byte));
        }

        private static byte[] ToByteArray(MemoryStream memoryStream) {
            // GetBuffer returns the whole internal array, so only Length bytes are copied. For
            // example, 10 written bytes in a 256-byte buffer give a 10-byte array.
            byte[] result = new byte[memoryStream.Length];
            Array.Copy(
                memoryStream.GetBuffer(),
                0,
                result,
                0,
                memoryStream.Length);
            return result;
        }

        /// <summary>
        /// Underlying stream access
        /// </summary>
        public BinaryWriter Writer
        {
            // Resolves to the open field buffer if there is one, else to the outer writer.
            get
            {
                return ActiveWriter;
            }
        }

        /// <summary>
        /// Write the byte array to current field
        /// </summary>
        public void PutArrayByte(Byte[] array)
        {
            PutArray(array, typeof(Byte));
        }

        /// <summary>
        /// Write any array to the fields as fields with their own type
        /// <param name="array">Array of items</param>
        /// <param name="arrayType">Item type</param>
        /// </summary>
        public void PutArray(Array array, Type arrayType)
        {
            // A null array throws here, before any byte is written.
            int length = array.Length;

            // append the length of the array
            switch (hvs)
            {
                case (1):
                    {
                        Writer.Write((byte)length);
                        break;
                    }
                case (2):
                    {
                        Writer.Write((short)length);
                        break;
                    }
                case (4):
                    {
                        Writer.Write(length);
                        break;
                    }
                default:
                    {
                        throw new GenException("Invalid object length size {0}", hvs);
                    }
            }

            // append the array objects
            if (typeof(Byte) == arrayType)
            {
                // Byte arrays are written in one block. Other types go element by element with no
                // per-element type tag, so the reader must know arrayType.
                Writer.Write((Byte[])array);
            }
            else
            {
                for (int i = 0; i < length; i++)
                {
                    Object element = array.GetValue(i);
                    PutPrimitive(element, arrayType);
                }
            }
        }
        /// <summary>
        /// Dynamic array (type determined at runtime), includes array type and a separator.
        /// </summary>
        /// <param name="array">Array</param>
        public void PutArrayWithAutoType(Array array)
        {
            int length = array.Length;
            // The length prefix here is always 4 bytes, whatever hvs is.
            Writer.Write(length);

            for (int i = 0; i < length; i++)
            {
                Object element = array.GetValue(i);
                // A null element throws on GetType.
                PutPrimitive(element, element.GetType());
            }
        }

        /// <summary>
        /// Put primitive value to the byte stream, type is resolved at runtime.
        /// Supported value types: byte, sbyte, short, int, long, ushort, uint, ulong, float, double, decimal, bool, char, string, DateTime, Timespan
        /// </summary>
        /// <param name="value">Value</param>
        /// throws GenException if the value is not primitive type
        public void PutPrimitive(Object value)
        {
            // Null is rejected because its type cannot be resolved. The two-argument overload does
            // accept a null string.
            if (value == null)
            {
                throw new GenException("Value can't be null");
            }

            PutPrimitive(value, value.GetType());
        }

        /// <summary>
        /// Put primitive value to the byte stream. User defined type.
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="type">Value type</param>
        /// throws GenException if the value is not primitive type
        public void PutPrimitive(Object value, Type type)
        {
            switch (ReadHelpers.GetTypeCodeValue(type))
            {
                case ((int)TypeCode.Boolean):
                    Writer.Write((bool)value);
                    break;
                case ((int)TypeCode.Byte):
                    Writer.Write((Byte)value);
                    break;
                case ((int)TypeCode.Char):
                    Writer.Write((Char)value);
                    break;
                case ((int)TypeCode.Decimal):
                    // A decimal is written as its four 32-bit parts, 16 bytes in all.
                    int[] decimalParts = decimal.GetBits((decimal)value);
                    for (int i = 0; i < 4; i++)
                    {
                        Writer.Write(decimalParts[i]);
                    }
                    break;
                case ((int)TypeCode.Double):
                    Writer.Write((Double)value);
                    break;
                case ((int)TypeCode.Int16):
                    Writer.Write((Int16)value);
                    break;
                case ((int)TypeCode.Int32):
                    Writer.Write((Int32)value);
                    break;
                case ((int)TypeCode.Int64):
                    Writer.Write((Int64)value);
                    break;
                case ((int)TypeCode.SByte):
                    Writer.Write((sbyte)value);
                    break;
                case ((int)TypeCode.Single):
                    Writer.Write((Single)value);
                    break;
                case ((int)TypeCode.String):
                    {
                        //
                        // NOTE: treat null same as empty string
                        //
                        if (value == null)
                        {
                            Writer.Write(String.Empty);
                        }
                        else
                        {
                            Writer.Write((String)value);
                        }
                        break;
                    }
                case ((int)TypeCode.UInt16):
                    Writer.Write((UInt16)value);
                    break;
                case ((int)TypeCode.UInt32):
                    Writer.Write((UInt32)value);
                    break;
                case ((int)TypeCode.UInt64):
                    Writer.Write((UInt64)value);
                    break;
                case ((int)TypeCode.DateTime):
                    {
                        // Only Ticks are kept, so DateTime.Kind is not stored.
                        long dateTime = ((DateTime)value).Ticks;
                        Writer.Write(dateTime);
                        break;
                    }
                case (TimeSpanTypeCode):
                    {
                        // Same ticks encoding as DateTime; the two are told apart only by the type
                        // code.
                        long span = ((TimeSpan)value).Ticks;
                        Writer.Write(span);
                        break;
                    }
                default:
                    throw new GenException("Type [{0}] is not a primitive type", type);
            }
        }

        /// <summary>
        /// Put type information
        /// </summary>
        /// <param name="value">Value</param>
        public void PutPrimitiveType(Object value)
        {
            // The type code is written first so a reader can choose the type before reading the
            // value.
            PutPrimitive(ReadHelpers.GetTypeCodeValue(value.GetType()));
            PutPrimitive(value);
        }

        /// <summary>
        /// Writes guid in binary form into stream
        /// </summary>
        /// <param name="data">Guid</param>
        public void PutGuid(Guid data)
        {
            // A Guid becomes a 16-byte array with the usual length prefix.
            byte[] byteArray = data.ToByteArray();
            PutArrayByte(byteArray);
        }

        /// <summary>
        /// Flush underlying streams. 
        /// </summary>
        public void Dispose()
        {
            // An open field is closed before flushing so its encrypted bytes reach the outer
            // stream.
            if (cqs.pra != null)
                DoneCurrentField();
            _binaryWriter.Flush();
        }

        /// <summary>
        /// Enable binary compatibility.
        /// </summary>
        public void EnableBinaryCompatibility()
        {
            // Only sets a flag. WriteLicenseVersion reads it to choose which version is written.
            gdw("KeepBinaryCompatibility");
        }

        /// <summary>
        /// Disable binary compatibility
        /// </summary>
        public void DisableBinaryCompatibility()
        {
            gdx("KeepBinaryCompatibility");
        }

        /// <summary>
        /// Tests if the license is binary compatible with previous version
        /// </summary>
        public bool KeepBinaryCompatibility
        {
            get
            {
                return gdy("KeepBinaryCompatibility");
            }
        }

        /// <summary>
        /// Return data as byte[]. Can only be used if the underlying stream is not 
        /// dumped already or if the underlying stream is not flushed/closed.
        /// </summary>
        /// <exception cref="GenException">Can only be called if the underlying stream is a memory stream</exception>
        public byte[] GetBuffer()
        {
            // Flush so that buffered bytes are in the stream before it is copied.
            _binaryWriter.Flush();
            var underlyingMemoryStream = _binaryWriter.BaseStream as MemoryStream;
            if (underlyingMemoryStream == null)
            {
                throw new GenException("Cannot obtain data, the underlying stream is not MemoryStream");
            }
            return ToByteArray(underlyingMemoryStream);
        }

        #endregion

        #region Private Properties

        private BinaryWriter ActiveWriter
        {
            get {
                return cqs.pra ?? _binaryWriter;
            }
        }
        #endregion

    }
}
