/*
 * Represents a call to a supported function inside a formula. SplitExpression fills it with the
 * name and the bracketed text and then calls SplitParameters, which turns each argument into its
 * own prepared Expression. GetValue later calculates every argument through the same supplier and
 * passes the results, in order, to Functions.InvokeFunction.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Melnotro.Sch.Base.Utils.FormulaEvaluator;

public class ExpressionFunction : ExpressionElement
{
    private readonly bool hierarchical;
    private readonly List<Expression> parameters = new List<Expression>();
    private readonly int level;
    private string functionName;

    public ExpressionFunction(string value, bool hierarchical, int level)
    {
        // Starts from the name gathered so far; the brackets and arguments are appended through
        // PushChar.
        Builder = new StringBuilder(value);
        this.hierarchical = hierarchical;
        this.level = level;
    }

    public bool SplitParameters()
    {
        var text = Builder.ToString();
        var leftBracketIndex = text.IndexOf('(');
        var rightBracketIndex = text.LastIndexOf(')');
        // The name is the text before the first bracket, and the arguments are everything between
        // it and the last bracket, so nested calls stay inside one argument list.
        functionName = text.Substring(0, leftBracketIndex);
        var parameterValues = SplitParameters(text.Substring(leftBracketIndex + 1, rightBracketIndex - leftBracketIndex - 1));

        foreach (var parameterValue in parameterValues)
        {
            // Each argument becomes a formula of its own, so a bare name like a is looked up as a
            // parameter and a literal like 'x' stays text.
            var parameter = new Expression('=' + parameterValue, hierarchical, level);
            if (parameter.PrepareExpression())
            {
                parameters.Add(parameter);
                continue;
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Arguments are calculated at the level given to the constructor.
    /// </summary>
    public override string? GetValue(Func<string, int, Expression> expressionSupplier, int level)
    {
        var values = new string[parameters.Count];
        for (var i = 0; i < parameters.Count; i++)
            values[i] = parameters[i].Calculate(expressionSupplier);

        return Functions.InvokeFunction(functionName, values);
    }

    /// <summary>
    /// Splits only at commas outside nested brackets and apostrophes: a,max(b,c),'x,y' gives a,
    /// max(b,c) and 'x,y'. The last piece is always added, so empty text gives one empty argument.
    /// </summary>
    private string[] SplitParameters(string parametersString)
    {
        var bracketsOpened = 0;
        var apostropheOpened = false;
        var result = new List<string>();
        var currentParameter = new StringBuilder();

        foreach (var c in parametersString)
        {
            if (c == ',' && bracketsOpened == 0 && !apostropheOpened)
            {
                result.Add(currentParameter.ToString());
                currentParameter = new StringBuilder();
                continue;
            }

            currentParameter.Append(c);

            if (c == '(')
                bracketsOpened++;
            else if (c == ')')
                bracketsOpened--;
            else if (c == '\'')
                apostropheOpened = !apostropheOpened;
        }

        result.Add(currentParameter.ToString());
        return result.ToArray();
    }
}
