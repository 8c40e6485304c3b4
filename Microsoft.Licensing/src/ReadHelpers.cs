/*
 * Reading helpers over BinaryObjectReader: counted arrays and dictionaries of objects, plus entry
 * points that run an IActivationHandler over a stream or byte array. ReadObjectOfType decides how
 * each value is read. Directly readable types go through ReadValue, handler types are created and
 * read themselves, and arrays go through ReadArray. GetTypeCodeValue supplies the type codes the
 * reader and writer share.
 */
using System;
using System.Collections;
using System.IO;
using Microsoft.Licensing.Utils;

internal static class ReadHelpers
{
    // Type code used for TimeSpan, which has no TypeCode of its own
    internal const int TimeSpanTypeCode = 1024;

    public static T[] ReadArray<T>(BinaryObjectReader reader)
    {
        return ReadVersionedArray<T>(reader, null);
    }

    public static T[] ReadVersionedArray<T>(BinaryObjectReader reader, Version version)
    {
        // The count is always a 4-byte Int32 here, independent of LengthSize, and is checked
        // against MaxArrayLength before the array is allocated.
        int count = reader.ReadInt32();
        if (count < 0 || count > reader.MaxArrayLength)
            throw new GenException("Invalid input data stream (" + count + " exceeds limit of " + reader.MaxArrayLength + ")");
        T[] result = new T[count];
        if (count != 0)
        {
            Type type = typeof(T);
            // Worked out once for T instead of once per element.
            bool directlyReadable = IsDirectlyReadable(type);
            for (int i = 0; i < count; i++)
            {
                // The container's version is handed to each element created as a handler, so
                // elements can read in the same format version.
                object item = ReadObjectOfType(reader, type, version, directlyReadable);
                result[i] = (T)item;
            }
        }
        return result;
    }

    public static void ReadDictionary(BinaryObjectReader reader, Type keyType, Type valueType, IDictionary dictionary)
    {
        // Count is a 4-byte Int32 followed by alternating keys and values, as
        // WriteHelpers.WriteDictionary writes them; IDictionary.Add throws on a duplicate key.
        int count = reader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            object key = ReadObject(reader, keyType, null);
            object value = ReadObject(reader, valueType, null);
            dictionary.Add(key, value);
        }
    }

    public static void Deserialize(Stream stream, IActivationHandler handler)
    {
        // The reader's Dispose releases nothing, so the stream stays open for the caller.
        using (BinaryObjectReader reader = new BinaryObjectReader(stream))
        {
            handler.Handle(reader);
        }
    }

    public static void DeserializeBytes(byte[] data, IActivationHandler handler)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            Deserialize(stream, handler);
        }
    }

    public static byte[] ReadAllBytes(Stream stream)
    {
        // Reads Length bytes from the current position; disposing the BinaryReader also closes the
        // stream.
        using (BinaryReader reader = new BinaryReader(stream))
        {
            return reader.ReadBytes((int)stream.Length);
        }
    }

    public static object ReadObject(BinaryObjectReader reader, Type type, Version version)
    {
        return ReadObjectOfType(reader, type, version, IsDirectlyReadable(type));
    }

    public static object ReadObjectOfType(BinaryObjectReader reader, Type type, Version version, bool directlyReadable)
    {
        if (directlyReadable)
            return reader.ReadValue(type);

        if (typeof(IActivationHandler).IsAssignableFrom(type))
        {
            // Handler types need a public parameterless constructor for Activator.CreateInstance.
            IActivationHandler handler = Activator.CreateInstance(type) as IActivationHandler;
            if (handler == null)
                throw new GenException("Object of type [{0}] is not [{1}]", new object[] { type, typeof(IActivationHandler) });

            // The version is set before Handle and only on VersionedSerializable handlers, so the
            // handler reads with that version.
            if (version != null)
            {
                VersionedSerializable versioned = handler as VersionedSerializable;
                if (versioned != null)
                    versioned.SetVersion(version);
            }
            handler.Handle(reader);
            return handler;
        }

        // Arrays go through ReadArray, which uses the LengthSize prefix and supports only element
        // types ReadValue can read.
        if (typeof(Array).IsAssignableFrom(type))
            return reader.ReadArray(type.GetElementType());

        throw new GenException("Can't read object of type [{0}]", new object[] { type });
    }

    public static int GetTypeCodeValue(Type type)
    {
        // Without this check TimeSpan would get TypeCode.Object, which ReadValueOfTypeCode and
        // WritePrimitive reject.
        if (type == typeof(TimeSpan))
            return TimeSpanTypeCode;
        return (int)Type.GetTypeCode(type);
    }

    /// <summary>
    /// Decides between direct value reads and object reads here and in WriteHelpers.WriteObject, so
    /// both sides classify each type the same way.
    /// </summary>
    internal static bool IsDirectlyReadable(Type type)
    {
        return TypeClassifier.IsPrimitiveOrString(type) || type == typeof(DateTime) || type == typeof(TimeSpan);
    }
}
