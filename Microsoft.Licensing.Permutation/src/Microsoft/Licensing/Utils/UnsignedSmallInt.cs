/*
 * Wraps a uint; the short constructor casts through ushort, so -1 becomes 65535 rather than
 * 4294967295.
 */
namespace Microsoft.Licensing.Utils
{
    internal struct UnsignedSmallInt
    {
        private uint _value;
        public UnsignedSmallInt(uint value)
        {
            _value = value;
        }
        public UnsignedSmallInt(short value)
            : this((uint)(ushort)value)
        {
        }
        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }
        public uint ToUnsigned()
        {
            return _value;
        }
    }
}
