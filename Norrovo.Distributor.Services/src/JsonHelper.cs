/*
 * Converts objects to and from JSON text with DataContractJsonSerializer, using an in-memory
 * stream in between. The type given must be one that serializer supports.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;

static class JsonHelper
{
    public static string Serialize(object value, Type type)
    {
        DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(type);
        using (MemoryStream ms = new MemoryStream())
        {
            jsonSerializer.WriteObject(ms, value);
            ms.Flush();
            // Without rewinding, ReadToEnd would start at the end of the stream and return an
            // empty string.
            ms.Position = 0;
            using (StreamReader sr = new StreamReader(ms))
            {
                return sr.ReadToEnd();
            }
        }
    }

    public static object Deserialize(string json, Type type)
    {
        DataContractJsonSerializer jsonSerializer = new DataContractJsonSerializer(type);
        using (MemoryStream ms = new MemoryStream())
        {
            using (StreamWriter sw = new StreamWriter(ms))
            {
                sw.Write(json);
                sw.Flush();
                // Flushing moves the text into the stream, and rewinding lets ReadObject parse it
                // from the start.
                ms.Position = 0;
                return jsonSerializer.ReadObject(ms);
            }
        }
    }
}
