// ReSharper disable once CheckNamespace
internal sealed class ComputeSpecialStringHash
{
     internal static uint ComputeStringHash(string s)
        {
            // Null input skips hashing and returns 0.
            uint hash = 0u;
            if (s != null)
            {
                // 32-bit FNV-1a offset basis; an empty string returns it unchanged.
                hash = 2166136261u;
                for (int i = 0; i < s.Length; i++)
                {
                    // Each UTF-16 unit is XORed in, then multiplied by the FNV prime; overflow
                    // wraps.
                    hash = ((uint)s[i] ^ hash) * 16777619u;
                }
            }
            return hash;
        }
}
