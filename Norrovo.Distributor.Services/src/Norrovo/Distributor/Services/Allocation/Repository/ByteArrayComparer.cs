/*
 * Wraps a byte array so that two wrappers compare equal when their bytes match in order and
 * length.
 */
using System;
using System.Linq;

namespace Norrovo.Distributor.Services.Allocation.Repository
{
    /// <summary>
    /// Used to compare one-dimensional byte arrays.
    /// </summary>
    internal class ByteArrayComparer : IEquatable<ByteArrayComparer>
    {
        private readonly byte[] _data;

        public ByteArrayComparer(byte[] data)
        {
            _data = data;
        }

        public byte[] Data
        {
            get
            {
                return _data;
            }
        }

        /// <summary>
        /// Other and both arrays must be non-null, since SequenceEqual throws on null.
        /// </summary>
        public bool Equals(ByteArrayComparer other)
        {
            return Data.SequenceEqual(other.Data);
        }

        /// <summary>
        /// Every instance hashes to zero, so equality is decided by Equals alone.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
