/*
 * Reads and writes named values through a RegistryStore created for a given location, always under
 * the empty sub-key path. Strings are stored as UTF-16 bytes (Encoding.Unicode), so the string
 * getter and setter round-trip each other's data. Deleting a value is done by writing null bytes
 * for its key.
 */
using System;
using System.Text;
using Microsoft.Licensing;
using Microsoft.Licensing.Utils;

namespace Norrovo.Distributor.Services
{
    internal class Store
    {
        private readonly RegistryStore svcobj;
        
        internal Store(StoreLocation storeLocation)
        {
            this.svcobj = RegistryStore.Create(storeLocation);
        }

        internal string GetStringValue(string keyName)
        {
            // A null key throws ArgumentNullException with parameter name "String", taken from
            // typeof(string).Name.
            bool flag = keyName == null;
            if (flag)
            {
                throw new ArgumentNullException(typeof(string).Name);
            }
            // When ReadBytes returns null, this method returns null rather than an empty string.
            byte[] value = this.svcobj.ReadBytes("", keyName);
            bool flag2 = value == null;
            string text;
            if (flag2)
            {
                text = null;
            }
            else
            {
                // Example: bytes 0x41 0x00 decode to "A"; an odd byte count leaves the trailing
                // byte as a replacement character.
                text = Encoding.Unicode.GetString(value);
            }
            return text;
        }

        internal byte[] GetByteValue(string keyName)
        {
            bool flag = keyName == null;
            if (flag)
            {
                throw new ArgumentNullException(typeof(string).Name);
            }
            return this.svcobj.ReadBytes("", keyName);
        }

        internal void DeleteValue(string keyName)
        {
            bool flag = keyName == null;
            if (flag)
            {
                throw new ArgumentNullException(typeof(string).Name);
            }
            // Writing null bytes is how a value is removed here; the exact effect is decided by
            // RegistryStore.
            this.svcobj.WriteBytes("", keyName, null);
        }

        internal void SetStringValue(string keyName, string keyValue)
        {
            bool flag = keyName == null;
            if (flag)
            {
                // The "1" and "2" suffixes tell the two null checks apart: "String1" for the key,
                // "String2" for the value.
                throw new ArgumentNullException(typeof(string).Name + "1");
            }
            bool flag2 = keyValue == null;
            if (flag2)
            {
                throw new ArgumentNullException(typeof(string).Name + "2");
            }
            // An empty string becomes a zero-length array, which is written as a value rather than
            // treated as a delete.
            byte[] keyValue2 = Encoding.Unicode.GetBytes(keyValue);
            this.svcobj.WriteBytes("", keyName, keyValue2);
        }

        internal void SetByteValue(string keyName, byte[] keyValue)
        {
            bool flag = keyName == null;
            if (flag)
            {
                throw new ArgumentNullException(typeof(string).Name + "1");
            }
            bool flag2 = keyValue == null;
            if (flag2)
            {
                throw new ArgumentNullException(typeof(string).Name + "2");
            }
            this.svcobj.WriteBytes("", keyName, keyValue);
        }
    }
}
