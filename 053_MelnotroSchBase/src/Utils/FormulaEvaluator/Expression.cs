/*
 * Turns one parameter value into its evaluated text. PrepareExpression must run first: a value
 * that is not a formula is kept as its own result, while a formula has its leading character
 * dropped and the rest split into an ordered list of elements, namely apostrophe literals,
 * variables, delimiter runs and function calls. Calculate then either resolves the whole body as
 * another parameter's name or joins the element values, and hands that text to
 * FormulaEvaluator.CalculateFormula. Lookups go through the supplier delegate, so variables and
 * function arguments recurse into Calculate on other Expression objects, and DuringCalculation
 * stops cycles.
 */
using System;
using System.Collections.Generic;


namespace Melnotro.Sch.Base.Utils.FormulaEvaluator;

public class Expression
{
    /// <summary>
    /// Passed to every variable and function this expression creates; a variable named value reads
    /// it to choose its text.
    /// </summary>
    private readonly bool hierarchical;
    private readonly string rawExpression;
    /// <summary>
    /// Filled only by SplitExpression, in text order; Calculate concatenates the element values in
    /// that same order.
    /// </summary>
    private readonly List<ExpressionElement> expressionElements = new List<ExpressionElement>();
    /// <summary>
    /// Level handed to the supplier whenever this expression or its elements look up another
    /// parameter; FormulaEvaluator searches that level and those below it.
    /// </summary>
    private readonly int level;
    /// <summary>
    /// Cached result: once it is non-null, later Calculate calls return it without evaluating
    /// again.
    /// </summary>
    private string? calculatedExpression;
    /// <summary>
    /// Set only for a null raw value, so Calculate returns null instead of evaluating it as a
    /// formula.
    /// </summary>
    private bool useCalculatedExpressionAsNull;

    public Expression(string rawExpression, bool hierarchical, int level)
    {
        this.rawExpression = rawExpression;
        this.hierarchical = hierarchical;
        this.level = level;
    }

    /// <summary>
    /// True while Calculate runs on this instance; entering again during that time means a
    /// parameter reached itself through references, and FormulaEvaluator's lookup also passes over
    /// entries with this flag set.
    /// </summary>
    public bool DuringCalculation { get; private set; }

    public string? RawValue => rawExpression;

    /// <summary>
    /// Returns false only when a formula body cannot be split, for example a function call whose
    /// brackets never close; FormulaEvaluator then drops the parameter.
    /// </summary>
    public bool PrepareExpression()
    {
        if (FormulasUtils.IsFormulaString(rawExpression))
            return SplitExpression(rawExpression.Substring(1));

        if (rawExpression == null)
            useCalculatedExpressionAsNull = true;

        calculatedExpression = rawExpression;
        return true;
    }

    public string? Calculate(Func<string, int, Expression> expressionSupplier)
    {
        if (DuringCalculation)
            throw new ArgumentException("Parameter value " + rawExpression + " has a recursive reference");

        // Set before any lookup, so a cycle such as a = =b and b = =a reaches the check above on
        // the second visit to a and throws an ArgumentException.
        DuringCalculation = true;
        // Evaluation runs once: a value that is not a formula already got its result in
        // PrepareExpression, and a null raw value stays null.
        if (calculatedExpression == null && !useCalculatedExpressionAsNull)
        {
            // Start of the text that the element values are appended to.
            calculatedExpression = string.Empty;
            // The whole body is first tried as one parameter name, so =Width simply takes the
            // value of the parameter Width.
            var anotherExpression = expressionSupplier(rawExpression.Substring(1), level);
            if (anotherExpression != null)
            {
                var value = anotherExpression.Calculate(expressionSupplier) ?? string.Empty;
                // The referenced value is always passed on as text: it's becomes 'it''s' and 12
                // becomes '12'.
                calculatedExpression = '\'' + ExpressionElement.EscapeApostrophe(value) + '\'';
            }
            else
            {
                // Elements whose value is null, such as blank literals or whitespace-only
                // delimiter runs, are left out. For =a+b*2 with a = 1 and b = 3 the joined text is
                // 1+3*2, and the engine returns 7.
                foreach (var expressionElement in expressionElements)
                {
                    var elementValue = expressionElement.GetValue(expressionSupplier, level);
                    if (elementValue != null)
                        calculatedExpression += elementValue;
                }
            }

            // An engine failure yields the error string #NAME?, which is cached like any other
            // result.
            calculatedExpression = FormulaEvaluator.CalculateFormula('=' + calculatedExpression, true);
        }

        DuringCalculation = false;
        return calculatedExpression;
    }

    public string? GetRawExpression()
    {
        return rawExpression;
    }

    /// <summary>
    /// Characters kept inside names and numbers rather than splitting them, so 1.5, a_b and #13#10
    /// each stay one variable.
    /// </summary>
    private static readonly List<char> NonDelimiters = new List<char>
    {
        '.',
        ',',
        '_',
        '%',
        '#',
    };

    /// <summary>
    /// Scans the body once, keeping at most one open element and adding it to the list whenever the
    /// kind of character changes. For a+b*2 the list becomes variable a, delimiter +, variable b,
    /// delimiter *, variable 2.
    /// </summary>
    private bool SplitExpression(string? expression)
    {
        if (expression == null)
            return false;

        ExpressionElement expressionElement = null;
        var apostropheOpened = false;
        var quotesOpened = false;
        for (var i = 0; i < expression.Length; i++)
        {
            var symbol = expression[i];
            if (symbol == '\'' || apostropheOpened)
            {
                // An apostrophe closes the literal only when no further apostrophe follows before
                // the next delimiter, as in 'it's'. A doubled apostrophe, as in 'it''s!', is taken
                // whole, so the text after it cannot close the literal early.
                if (symbol == '\'' && apostropheOpened && !IsInsideApostrophes(expression, i + 1))
                {
                    apostropheOpened = false;
                    expressionElement!.PushChar(symbol);
                    expressionElements.Add(expressionElement);
                    expressionElement = null;
                }
                else if (symbol == '\'' && !apostropheOpened)
                {
                    if (expressionElement != null)
                        expressionElements.Add(expressionElement);

                    expressionElement = new ExpressionElement();
                    expressionElement.PushChar(symbol);
                    apostropheOpened = true;
                }
                else
                {
                    if (expressionElement == null)
                        return false;

                    expressionElement.PushChar(symbol);
                    if (symbol == '\'' && expression[i + 1] == '\'')
                        expressionElement.PushChar(expression[++i]);
                }
            }
            else if (symbol == '"' || quotesOpened)
            {
                // Text between double quotes becomes one variable name without the quotes, so a
                // name holding spaces or delimiters, such as "Top Margin", is looked up whole.
                if (symbol == '"' && quotesOpened)
                {
                    expressionElements.Add(expressionElement);
                    quotesOpened = false;
                    expressionElement = null;
                }
                else if (symbol == '"' && !quotesOpened)
                {
                    if (expressionElement != null)
                        expressionElements.Add(expressionElement);

                    expressionElement = new ExpressionVariable(hierarchical);
                    quotesOpened = true;
                }
                else
                {
                    if (expressionElement == null)
                        return false;

                    expressionElement.PushChar(symbol);
                }
            }
            else if (IsFunction(symbol, expressionElement))
            {
                // The variable built so far is the function name, and the loop copies everything
                // up to the matching closing bracket into the function. bracketsOpened starts at 1
                // for the bracket already in symbol, so in max(a,min(b,c)) the inner pair raises
                // and lowers the count and only the last ) ends the loop.
                if (expressionElement is ExpressionVariable variable)
                {
                    var function = new ExpressionFunction(variable.Value!, hierarchical, level);
                    var bracketsOpened = 1;
                    expressionElement = null;
                    while (symbol != ')' || bracketsOpened > 0)
                    {
                        function.PushChar(symbol);

                        // Running out of text before the brackets balance fails the whole split.
                        if (i >= expression.Length - 1)
                            return false;

                        symbol = expression[++i];
                        if (symbol == '(')
                            bracketsOpened++;
                        else if (symbol == ')')
                            bracketsOpened--;
                    }

                    function.PushChar(symbol);
                    // Each argument is split and prepared as its own expression; a failure in any
                    // of them fails this one too.
                    if (!function.SplitParameters())
                        return false;

                    expressionElements.Add(function);
                }
            }
            else if (!IsDelimiter(symbol) || IsScientificNotation(symbol, expressionElement))
            {
                // Letters, digits and non-delimiter characters extend the current variable, and so
                // does a sign after a number ending in e, which keeps 1e+5 one variable instead of
                // 1e, + and 5.
                if (expressionElement != null && !(expressionElement is ExpressionVariable))
                {
                    expressionElements.Add(expressionElement);
                    expressionElement = null;
                }

                expressionElement ??= new ExpressionVariable(hierarchical);

                expressionElement.PushChar(symbol);
            }
            else
            {
                // Any other character, whitespace included, joins a run of delimiters, so ) * (
                // becomes a single delimiter element.
                if (expressionElement != null && !(expressionElement is ExpressionConstant))
                {
                    expressionElements.Add(expressionElement);
                    expressionElement = null;
                }

                expressionElement ??= new ExpressionConstant();

                expressionElement.PushChar(symbol);
            }
        }

        // The element still open at the end of the text is kept.
        if (expressionElement != null)
            expressionElements.Add(expressionElement);

        return true;
    }

    /// <summary>
    /// Whitespace counts as a delimiter, like every character that is neither a letter nor a digit
    /// and is not in NonDelimiters.
    /// </summary>
    private bool IsDelimiter(char c)
    {
        if (NonDelimiters.Contains(c))
            return false;

        return !char.IsLetterOrDigit(c);
    }

    /// <summary>
    /// A bracket opens a function call only right after a variable whose text Functions accepts;
    /// any other bracket is an ordinary delimiter.
    /// </summary>
    private bool IsFunction(char c, ExpressionElement element)
    {
        return c == '('
               && element is ExpressionVariable expressionVariable
               && Functions.IsSupportedFunction(expressionVariable.Value!);
    }

    /// <summary>
    /// For 2.5e followed by - the prefix 2.5 parses, so the sign stays in the number; for xe
    /// followed by - the prefix x does not, so the minus is a delimiter. Only a lower-case e is
    /// checked.
    /// </summary>
    private bool IsScientificNotation(char c, ExpressionElement element)
    {
        return (c == '+' || c == '-')
               && element is ExpressionVariable expressionVariable
               && expressionVariable.Value!.EndsWith("e")
               && InvariantCultureUtils.TryParseDouble(
                    expressionVariable.Value.Substring(0, expressionVariable.Value.Length - 1), out _);
    }

    /// <summary>
    /// Looks ahead from startIndex: another apostrophe before any non-whitespace delimiter gives
    /// true, and reaching the end of the text gives false.
    /// </summary>
    private bool IsInsideApostrophes(string expression, int startIndex)
    {
        for (var i = startIndex; i < expression.Length; i++)
        {
            if (expression[i] == '\'')
                return true;

            if (!char.IsWhiteSpace(expression[i]) && IsDelimiter(expression[i]))
                return false;
        }

        return false;
    }
}
