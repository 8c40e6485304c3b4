/*
 * Symmetric stream cipher. The constructor mixes the key into a 255-entry permutation held in _s.
 * Each Encrypt call copies that permutation and walks it to produce one keystream byte per input
 * byte, which is XORed into the output. Because every call starts from the same saved state,
 * Decrypt is simply Encrypt applied again.
 */
using System;

namespace Norrovo.Distributor.Services.CommunicationCryptography {
    internal class ArcFour : IStreamCipher
    {
        public ArcFour(byte[] key)
        {
            Setup(key);
        }

        public byte[] Encrypt(byte[] orig)
        {
            var temp = new byte[orig.Length];

            try
            {
                var b = (long)0;
                var c = (long)0;

                // Works on a copy, so _s is never advanced between calls.
                byte[] _state = new byte[Modulus];
                _s.CopyTo(_state, 0);

                for (long a = 0; a < orig.Length; a++)
                {
                    b = (b + 1) % Modulus;
                    c = (c + _state[b]) % Modulus;

                    var swap = _state[b];
                    _state[b] = _state[c];
                    _state[c] = swap;

                    var enc = orig[a];
                    // The keystream byte is the state entry at the sum of the two just-swapped
                    // entries, mod 255.
                    var key = _state[(_state[b] + _state[c]) % Modulus];

                    temp[a] = (byte)((int)enc ^ key);
                }
            }
            catch
            {
                // Any failure in the loop is logged and rethrown as a new Exception with a fixed
                // message. The original exception is not attached.
                var exception = new Exception("B9A50124-BFFC-4AC4-9382-F071C702D0CF");
                Microsoft.Licensing.Utils.Log.Write(exception);
                throw exception;
            }
            return temp;
        }

        public byte[] Decrypt(byte[] secured)
        {
            return Encrypt(secured);
        }

        private void Setup(byte[] key)
        {
            long jj = 0;
            long ke = key.Length;

            for (long i = 0; i < Modulus; i++)
            {
                _s[i] = (byte)i;
            }

            for (long i = 0; i < Modulus; i++)
            {
                // An empty key makes i % ke divide by zero and throw. Example: with key[0] = 10,
                // the first step gives jj = (0 + 0 + 10) % 255 = 10, so _s[0] and _s[10] are
                // swapped.
                jj = (jj + _s[i] + key[i % ke]) % Modulus;

                var swap = _s[i];
                _s[i] = _s[jj];
                _s[jj] = swap;
            }
        }

        public static long Modulus = 255;
        protected byte[] _s = new byte[Modulus];

    }
}
