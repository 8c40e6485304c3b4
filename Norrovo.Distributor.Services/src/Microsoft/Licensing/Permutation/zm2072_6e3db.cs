/*
 * Wraps a non-null key byte array with three independent flags, defining equality by exact runtime
 * type plus byte-for-byte key content so instances work as hash keys.
 */
namespace Microsoft.Licensing.Permutation
{
    using System;
    using System.Linq;

    class zm2072_6e3db : IEquatable<zm2072_6e3db>
    {
        readonly byte[] mKey;
        bool antiTampering;
        bool mElevatedMode;
        bool debugger;
       
        /// <summary>
        /// The array is stored by reference, so later caller changes alter equality and hash.
        /// </summary>
        protected zm2072_6e3db(byte[] key)
        {
            if (key == null)
            {
                throw new ArgumentNullException(typeof(byte[]).Name);
            }
            mKey = key;
        }

        public bool CounterValidation
        {
            get { return antiTampering; }
            set { antiTampering = value; }
        }

        public bool ElevatedMode
        {
            get { return mElevatedMode; }
            protected set { mElevatedMode = value; }
        }

        public bool SelfDelete
        {
            get { return debugger; }
            set { debugger = value; }
        }
        public override bool Equals (object obj)
        {
            return (Equals (obj as zm2072_6e3db));
        }
        
        public override int GetHashCode()
        {
            // Reads the first four key bytes, so keys need at least four bytes; equal keys give
            // equal hashes.
            return BitConverter.ToInt32 (mKey, 0);
        }
        
        public bool Equals (zm2072_6e3db other)
        {
            // Subclasses with identical keys still compare unequal; null gives false.
            return (other != null) && (this.GetType() == other.GetType()) && Enumerable.SequenceEqual (mKey, other.mKey);
        }
        
        public byte[] Key
        {
            get { return mKey; }
        }
    }
}
