/*
 * Writing counterparts of ReadHelpers: counted collections and dictionaries, plus entry points
 * that run an IActivationStep against a BinaryObjectWriter over a stream. WriteObject picks the
 * encoding for each value. Direct values go through WriteValue, steps through Process, and arrays
 * through WriteArray.
 */
using System;
using System.Collections;
using System.IO;
using Microsoft.Licensing.Utils;

internal static class WriteHelpers
{
    public static void WriteCollection(BinaryObjectWriter writer, ICollection collection)
    {
        // The count is a 4-byte Int32 and no type codes are written, so the reader must already
        // know the element type.
        writer.WriteValue(collection.Count);
        foreach (object item in collection)
        {
            WriteObject(writer, item);
        }
    }

    public static void WriteDictionary(BinaryObjectWriter writer, IDictionary dictionary)
    {
        writer.WriteValue(dictionary.Count);
        // Entries are written in key order through SortedList, so the output does not depend on
        // the dictionary's enumeration order; the keys must be comparable with one another.
        foreach (DictionaryEntry entry in new SortedList(dictionary))
        {
            WriteObject(writer, entry.Key);
            WriteObject(writer, entry.Value);
        }
    }

    public static void Serialize(Stream stream, IActivationStep step)
    {
        using (BinaryObjectWriter writer = new BinaryObjectWriter(stream))
        {
            step.Process(writer);
        }
    }

    public static void SerializeWithCompatibility(Stream stream, IActivationStep step)
    {
        using (BinaryObjectWriter writer = new BinaryObjectWriter(stream))
        {
            // Compatibility is switched on before Process, so WriteVersion keeps each object's own
            // version.
            writer.EnableBinaryCompatibility();
            step.Process(writer);
        }
    }

    public static byte[] SerializeToBytes(IActivationStep step)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            // Serialize disposes only the writer, so the MemoryStream is still open for ToArray.
            Serialize(stream, step);
            byte[] data = stream.ToArray();
            return data;
        }
    }

    public static void WriteObject(BinaryObjectWriter writer, object value)
    {
        if (value == null)
            throw new ArgumentNullException("oObj", "Can't be null");

        // Checked in the same order as ReadHelpers.ReadObjectOfType, so each value is written the
        // way it will be read back.
        if (ReadHelpers.IsDirectlyReadable(value.GetType()))
        {
            writer.WriteValue(value);
            return;
        }

        IActivationStep step = value as IActivationStep;
        if (step != null)
        {
            step.Process(writer);
            return;
        }

        Array array = value as Array;
        if (array != null)
        {
            writer.WriteArray(array, array.GetType().GetElementType());
            return;
        }

        throw new GenException("Can't write object [{0}]", new object[] { value });
    }
}
