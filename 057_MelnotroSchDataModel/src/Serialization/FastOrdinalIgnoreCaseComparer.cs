using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Melnotro.Sch.DataModel.Serialization
{
    /// <summary>
    /// Case-insensitive string key comparer.
    /// </summary>
    class FastOrdinalIgnoreCaseComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y)
        {
            return string.Equals(x, y, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Folds ASCII a to z to upper case, then applies hash = hash*33 ^ char; a key with any
        /// non-ASCII character uses the framework's ordinal case-insensitive hash instead. For "a", 'A'
        /// (65) gives (5381*33) ^ 65 = 177573 ^ 65 = 177636. Throws for a null key.
        /// </summary>
        public int GetHashCode(string obj)
        {
            int hash1 = 5381;

            for (int i = 0; i < obj.Length; i++)
            {
                int hashPart = obj[i];
                if (hashPart >= 'a' && hashPart <= 'z')
                    hashPart &= ~0x20;
                else if (hashPart > 0x7F)
                    return StringComparer.OrdinalIgnoreCase.GetHashCode(obj);

                hash1 = ((hash1 << 5) + hash1) ^ hashPart;
            }

            return hash1;
        }
    }
}
