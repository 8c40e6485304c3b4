/// <summary>
/// Defines storage addressed by section and key, with helpers that route all reads and writes
/// through the abstract ReadValue and WriteValue. The object helpers always pass string.Empty as
/// the section.
/// </summary>
internal abstract class StorageProvider
{
    public byte[] ReadBytes(string section, string key)
    {
        // Passes null as the default; a stored value that is not a byte array makes the cast throw
        // InvalidCastException.
        var value = this.ReadValue(section, key, null);
        return (byte[])value;
    }

    public object ReadObject(string key, object defaultValue)
    {
        var value = this.ReadValue(string.Empty, key, defaultValue);
        return value;
    }

    public void WriteBytes(string section, string key, byte[] data)
    {
        this.WriteValue(section, key, data);
    }

    public void WriteObject(string key, object value)
    {
        // Shares the section used by ReadObject, so a value written here is read back with the
        // same key.
        this.WriteValue(string.Empty, key, value);
    }
    public abstract bool IsSupported { get; }
    public abstract bool CanRead();
    public abstract bool CanWrite();
    public abstract void Reset();
    public abstract object ReadValue(string section, string key, object defaultValue);
    public abstract void WriteValue(string section, string key, object value);
}
