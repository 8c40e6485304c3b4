/*
 * Reports itself unsupported and throws on every operation, so callers must check IsSupported
 * before reading, writing or resetting.
 */
using System;

internal class NullStorageProvider : StorageProvider
{
    public override bool IsSupported
    {
        get
        {
            return false;
        }
    }
    /// <summary>
    /// The capability checks throw InvalidOperationException, while the data operations below throw
    /// NotSupportedException.
    /// </summary>
    public override bool CanRead()
    {
        throw new InvalidOperationException();
    }
    public override bool CanWrite()
    {
        throw new InvalidOperationException();
    }
    public override void Reset()
    {
        throw new NotSupportedException();
    }
    public override object ReadValue(string section, string key, object defaultValue)
    {
        throw new NotSupportedException();
    }
    public override void WriteValue(string section, string key, object value)
    {
        throw new NotSupportedException();
    }
}
