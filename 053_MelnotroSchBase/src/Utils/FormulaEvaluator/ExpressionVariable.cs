/*
 * Resolves a name or number from a formula into text for the formula engine. GetValue tries, in
 * order, a run of #13#10 tokens, a #n character code, the constants pi and e, a parameter lookup
 * through the supplier, the name value, and a plain number. Anything else becomes an empty
 * literal, except text starting with a digit, which throws.
 */
using System;
using System.Data;

using static Melnotro.Sch.Base.Utils.FormulaEvaluator.InvariantCultureUtils;
using static Melnotro.Sch.Base.Utils.StringExtensions;

namespace Melnotro.Sch.Base.Utils.FormulaEvaluator;

public class ExpressionVariable : ExpressionElement
{
    private static readonly string DoubleApostrophe = "''";
    private static readonly string DelphiNewLine = "#13#10";
    private readonly bool hierarchical;

    public ExpressionVariable(bool hierarchical)
    {
        this.hierarchical = hierarchical;
    }

    /// <summary>
    /// Numbers pass through bare with commas turned into dots; everything else is escaped and put
    /// in apostrophes unless already enclosed. So 0012 and 1e5 come back as '0012' and '1e5', and
    /// null as an empty literal.
    /// </summary>
    private string Wrap(string? variableValue)
    {
        if (variableValue == null)
            return "''";

        if (TryParseDouble(variableValue, out _))
        {
            var containsScientificNotation = variableValue.Contains("E", StringComparison.OrdinalIgnoreCase);
            var containsDoubleApostroph = ShouldBeTreatedAsString(variableValue);
            if (!containsScientificNotation && !containsDoubleApostroph)
                return FixDoubleFormat(variableValue);
        }

        variableValue = EscapeApostrophe(variableValue);
        var isStringConstant = variableValue.IsInApostrophes();

        // An empty literal '' is wrapped again, giving ''''.
        if (variableValue == DoubleApostrophe)
            isStringConstant = false;

        if (!isStringConstant)
            return "'" + variableValue + "'";

        return variableValue;
    }

    private string FixDoubleFormat(string value)
    {
        return value.Replace(',', '.');
    }

    // Values like 001 0001 -001 should not be double, but string values
    private bool ShouldBeTreatedAsString(string value)
    {
        // -0.5 and 0,5 stay numbers because a separator follows the zero, while 007, -01 and -0 do
        // not.
        if (!(value.Length > 1 && (value.StartsWith("0") || value.StartsWith("-0") || value.StartsWith("+0"))))
            return false;

        var next = value.StartsWith("0") ? 1 : 2;
        return next >= value.Length || (value[next] != '.' && value[next] != ',');
    }

    /// <summary>
    /// True only when the whole value is back-to-back copies of the token, compared
    /// case-insensitively: #13#10#13#10 counts 2.
    /// </summary>
    private bool CountDelphiNewLines(string value, out int newLinesCount)
    {
        newLinesCount = 0;
        if (value.Length % DelphiNewLine.Length != 0)
            return false;

        for (var i = 0; i < value.Length; newLinesCount++, i += DelphiNewLine.Length)
        {
            if (!value.Substring(i, DelphiNewLine.Length).Equals(DelphiNewLine, StringComparison.OrdinalIgnoreCase))
                return false;
        }

        return true;
    }

    public override string? GetValue(Func<string, int, Expression> expressionSupplier, int level)
    {
        var value = Builder.ToString();
        // Checked first, so an empty variable, which counts zero tokens, returns the empty literal
        // ''.
        if (CountDelphiNewLines(value, out var newLinesCount))
        {
            var newLines = string.Empty;
            for (var i = 0; i < newLinesCount; i++)
                newLines += Environment.NewLine;
            return '\'' + newLines + '\'';
        }

        // #n, with n an integer, gives the single character whose code is n, in apostrophes.
        if (value.StartsWith("#") && int.TryParse(value.Substring(1), out var symbol))
            return $"'{(char)symbol}'";

        // pi and e are checked in any casing before the parameter lookup, so a parameter with one
        // of those names is never reached from a formula variable.
        if (Constants.TryGetValue(value, out var constant))
            return constant;

        // A found parameter is calculated through Expression.Calculate, which may recurse further,
        // and its result is wrapped.
        var expression = expressionSupplier(value, level);
        if (expression != null)
            return Wrap(expression.Calculate(expressionSupplier));

        if (string.Equals(value, "value", StringComparison.OrdinalIgnoreCase))
        {
            // Any casing of value becomes Value, or =Value outside hierarchical mode, and is
            // returned as a string literal.
            value = InvariantCulture.TextInfo.ToTitleCase(value.ToLower());
            if (!hierarchical)
                value = '=' + value;

            return Wrap(value);
        }

        if (TryParseDouble(value, out _))
            return FixDoubleFormat(value);

        // Text such as 2x that starts with a digit but is neither a number nor a parameter throws;
        // FormulaEvaluator.Evaluate turns this into #NAME?.
        if (value.Length > 0 && char.IsNumber(value[0]))
            throw new InvalidExpressionException();

        return "''";
    }

    /// <summary>
    /// Case-insensitive, so PI and E match too.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<string, string> Constants = new System.Collections.Generic.Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
    {
        { "pi", Math.PI.ToString(InvariantCulture) },
        { "e", Math.E.ToString(InvariantCulture) },
    };
}
