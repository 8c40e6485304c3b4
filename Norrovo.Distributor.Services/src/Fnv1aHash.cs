/// <summary>
/// Hashes a string's UTF-16 code units with 32-bit FNV-1a; null yields 0, and empty yields
/// 2166136261.
/// </summary>
internal sealed class Fnv1aHash
{
	internal static uint Compute(string text)
	{
		uint result = default(uint);
		if (text != null)
		{
			result = 2166136261u;
			for (int i = 0; i < text.Length; i++)
			{
				result = (text[i] ^ result) * 16777619u;
			}
		}
		return result;
	}
}
