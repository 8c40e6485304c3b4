/*
 * Hashes each UTF-16 char, not each byte, with 32-bit FNV-1a; null gives 0, empty gives
 * 2166136261.
 */
namespace Norrovo.Distributor.Services
{
    sealed class Fnv1aHash
    {
        internal static uint Compute(string text)
        {
            uint hash = 0;
            if (text != null)
            {
                hash = 2166136261;
                for (int i = 0; i < text.Length; i++) hash = (text[i] ^ hash) * 16777619;
            }
            return hash;
        }
    }
}
