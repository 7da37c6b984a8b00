/*
 * Holds the characters of one piece of a split formula. As a plain element it is an apostrophe
 * literal, while subclasses override GetValue to resolve delimiters, variables and functions.
 */
using System;
using System.Text;

namespace Melnotro.Sch.Base.Utils.FormulaEvaluator;

public class ExpressionElement
{
    protected StringBuilder Builder { get; set; } = new StringBuilder();

    private const int SingleApostropheSymbolsCount = 1;

    // Apostrophe replacement with two apostrophes so a text can be placed in apostrophes
    public static string EscapeApostrophe(string value)
    {
        // Only the interior is doubled when the value already sits in apostrophes: 'a'b' becomes
        // 'a''b', while it's becomes it''s.
        var startIndex = 0;
        var length = value.Length;
        if (value.IsInApostrophes())
        {
            startIndex = SingleApostropheSymbolsCount;
            length = value.Length - SingleApostropheSymbolsCount * 2;
        }

        var builder = new StringBuilder(value);
        builder.Replace("'", "''", startIndex, length);
        return builder.ToString();
    }

    public string Value => Builder.ToString();

    public void PushChar(char c)
    {
        Builder.Append(c);
    }

    public virtual string? GetValue(Func<string, int, Expression> expressionSupplier, int level)
    {
        // Surrounding whitespace is trimmed, and an empty result gives null, so Calculate leaves
        // the element out.
        var result = EscapeApostrophe(Builder.ToString().Trim());

        return string.IsNullOrEmpty(result) ? null : result;
    }
}
