/*
 * Stores named byte and string values in a store that QO2020_6e3db.jxi opens for the given
 * StoreLocation. Every call passes string.Empty as the first store argument. Strings are written
 * as UTF-16 bytes with Encoding.Unicode, so GetString reads correctly only values written the same
 * way.
 */
using System;
using System.Text;
using Microsoft.Licensing.Permutation_6e3db;
using Microsoft.Licensing;
namespace Norrovo.Distributor.Services
{
    class SecureValueStore
    {
        private readonly VY2020_6e3db store;
        internal SecureValueStore(StoreLocation location) { store = QO2020_6e3db.jxi(location); }
        internal string GetString(string name)
        {
            // The exception's parameter name is the text "String", from typeof(string).Name, not
            // "name".
            if (name == null) throw new ArgumentNullException(typeof(string).Name);
            byte[] value = store.pmf(string.Empty, name);
            // A null from the store passes through as null, while an empty array decodes to an
            // empty string.
            if (value == null) return null;
            string r = Encoding.Unicode.GetString(value);
            return r;
        }
        internal byte[] GetBytes(string name)
        {
            if (name == null) throw new ArgumentNullException(typeof(string).Name);
            return store.pmf(string.Empty, name);
        }
        internal void Remove(string name)
        {
            if (name == null) throw new ArgumentNullException(typeof(string).Name);
            // Removal writes null through pmh, the same call the setters use for real values.
            store.pmh(string.Empty, name, null);
        }
        internal void SetString(string name, string value)
        {
            // The setters report "String1" for a null name and "String2" for a null value.
            if (name == null) throw new ArgumentNullException(typeof(string).Name + "1");
            if (value == null) throw new ArgumentNullException(typeof(string).Name + "2");
            store.pmh(string.Empty, name, Encoding.Unicode.GetBytes(value));
        }
        internal void SetBytes(string name, byte[] value)
        {
            if (name == null) throw new ArgumentNullException(typeof(string).Name + "1");
            if (value == null) throw new ArgumentNullException(typeof(string).Name + "2");
            store.pmh(string.Empty, name, value);
        }
    }
}
