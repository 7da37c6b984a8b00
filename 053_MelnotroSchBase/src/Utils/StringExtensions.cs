/*
 * Collects string extension methods for searching, quote and apostrophe checks, splitting and
 * replacing. Most of them return false, the input or null for null input instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Melnotro.Sch.Base.Utils;

public static class StringExtensions
{
    public static bool Contains(this string? source, string value, StringComparison comparisonType)
    {
        // A null or empty source gives false even for an empty value, which IndexOf would
        // otherwise match at 0.
        if (string.IsNullOrEmpty(source))
            return false;

        return source!.IndexOf(value, comparisonType) >= 0;
    }

    public static bool IsAsterisk(this string? source)
    {
        // True only for the one-character string *.
        return string.IsNullOrEmpty(source)
            ? false
            : source!.Length == 1 && source.Equals("*");
    }

    public static bool IsInQuotes(this string? source)
    {
        // Needs at least two characters, so a lone quote is not in quotes; IsInApostrophes below
        // applies the same rule to apostrophes.
        if (source == null || source.Length < 2)
            return false;

        return source[0] == '"' && source[source.Length - 1] == '"';
    }

    public static bool IsInApostrophes(this string? value)
    {
        if (value == null || value.Length < 2)
            return false;

        return value[0] == '\'' && value[value.Length - 1] == '\'';
    }

    public static string Unquote(this string source)
    {
        // Removes exactly one quote from each end, so ""a"" becomes "a".
        if (!source.IsInQuotes())
            return source;

        return source.Substring(1, source.Length - 2);
    }

    public static string FirstCharToUpper(this string? source)
    {
        if (string.IsNullOrEmpty(source))
            return source!;

        // Only the first character is uppercased, using the current culture; the rest is left as
        // is.
        return char.ToUpper(source![0]) + source.Substring(1);
    }

    /// <summary>
    /// Delimiters are dropped and never yield empty tokens: splitting ,a,,b, at commas gives a and
    /// b, and an all-delimiter string gives an empty list.
    /// </summary>
    public static List<string> SplitByPredicate(this string source, Predicate<char> isDelimeterPredicate)
    {
        var result = new List<string>();
        StringBuilder? currentToken = null;

        foreach (var c in source)
        {
            if (isDelimeterPredicate(c))
            {
                if (currentToken != null)
                {
                    result.Add(currentToken.ToString());
                    currentToken = null;
                }
            }
            else
            {
                currentToken ??= new StringBuilder();
                currentToken.Append(c);
            }
        }

        if (currentToken != null)
            result.Add(currentToken.ToString());

        return result;
    }

    public static string? ReplaceFirst(this string? text, string oldValue, string? newValue, int startPos = 0)
    {
        // Ordinal search from startPos; a null text or no match returns text unchanged, and a null
        // newValue removes the match.
        var pos = text?.IndexOf(oldValue, startPos, StringComparison.Ordinal) ?? -1;
        if (pos < 0)
            return text;

        return text!.Substring(0, pos) + newValue + text.Substring(pos + oldValue.Length);
    }

    /// <summary>
    /// True for a non-blank path without characters that a path cannot hold.
    /// </summary>
    public static bool IsValidPath(this string? path)
    {
        return !string.IsNullOrWhiteSpace(path) && path!.IndexOfAny(System.IO.Path.GetInvalidPathChars()) < 0;
    }
}
