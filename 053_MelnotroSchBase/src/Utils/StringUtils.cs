/*
 * Treats null and empty as equal, otherwise compares with the given StringComparison: null matches
 * "" but not " ".
 */
using System;

namespace Melnotro.Sch.Base.Utils;

public static class StringUtils
{
    public static bool EqualsConsideringNullsAndEmptyValuesAsEqual(string a, string b, StringComparison comparisonType)
    {
        if (string.IsNullOrEmpty(a))
            return string.IsNullOrEmpty(b);

        return string.Equals(a, b, comparisonType);
    }
}
