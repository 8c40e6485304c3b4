/*
 * Defines a key-value store addressed by section and name. Typed read and write helpers are built
 * on the two abstract accessors, and a disabled variant is included.
 */
using System;

namespace Microsoft.Licensing
{
    internal abstract class LicenseStorage
    {
        public abstract bool IsEnabled
        {
            get;
        }

        public abstract bool IsAccessible();

        public abstract bool IsConfigured();

        public abstract void Initialize();

        public abstract void Shutdown();

        public abstract object GetValue(string section, string name, object defaultValue);

        public abstract void SetValue(string section, string name, object value);

        /// <summary>
        /// Passes null as the default. A stored value that is not a byte array throws
        /// InvalidCastException on the cast.
        /// </summary>
        public byte[] ReadBytes(string section, string name)
        {
            object value = GetValue(section, name, null);
            return (byte[])value;
        }

        /// <summary>
        /// ReadValue and WriteValue always address the empty section.
        /// </summary>
        public object ReadValue(string name, object defaultValue)
        {
            object value = GetValue(string.Empty, name, defaultValue);
            return value;
        }

        public void WriteBytes(string section, string name, byte[] data)
        {
            SetValue(section, name, data);
        }

        public void WriteValue(string name, object value)
        {
            SetValue(string.Empty, name, value);
        }
    }

    /// <summary>
    /// Callers must test IsEnabled first. Every other member, and so every inherited helper, throws
    /// InvalidOperationException.
    /// </summary>
    internal class DisabledLicenseStorage : LicenseStorage
    {
        public override bool IsEnabled
        {
            get
            {
                return false;
            }
        }

        public override bool IsAccessible()
        {
            throw new InvalidOperationException();
        }

        public override bool IsConfigured()
        {
            throw new InvalidOperationException();
        }

        public override void Shutdown()
        {
            throw new InvalidOperationException();
        }

        public override void Initialize()
        {
            throw new InvalidOperationException();
        }

        public override object GetValue(string section, string name, object defaultValue)
        {
            throw new InvalidOperationException();
        }

        public override void SetValue(string section, string name, object value)
        {
            throw new InvalidOperationException();
        }
    }
}
