/*
 * Collects named parameter values, each with a level, then calculates them all. Add prepares each
 * value as an Expression and stores it under a name and level key. Evaluate calculates every entry
 * in level order with GetExpression as the supplier, so references inside formulas resolve against
 * the same collection, and each name found is reported once through ParameterProcessed.
 * CalculateFormula is the last step for every formula: it drops the leading character and computes
 * the rest with one shared DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;

using NLog;


namespace Melnotro.Sch.Base.Utils.FormulaEvaluator;

public class FormulaEvaluator
{
    /// <summary>
    /// Created once in the static constructor and shared by every instance and every
    /// CalculateFormula call.
    /// </summary>
    private static readonly DataTable dataTable;
    private readonly bool hierarchical;
    /// <summary>
    /// Sorted by level, then by name; Evaluate and GetCollectedParameters walk it in that order.
    /// </summary>
    private readonly SortedDictionary<ExpressionKey, Expression> expressions = new SortedDictionary<ExpressionKey, Expression>();
    /// <summary>
    /// Names already reported through ParameterProcessed, compared case-insensitively.
    /// </summary>
    private readonly HashSet<string> processedParameters = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    static FormulaEvaluator()
    {
        dataTable = new DataTable { Locale = InvariantCultureUtils.InvariantCulture };
    }

    public FormulaEvaluator(bool hierarchical)
    {
        this.hierarchical = hierarchical;
    }

    public event Action<string>? ParameterProcessed;

    /// <summary>
    /// A null or empty name is ignored, and so is a value whose formula cannot be split; adding the
    /// same name and level again replaces the earlier value.
    /// </summary>
    public void Add(string? name, string? value, int level = 0)
    {
        if (string.IsNullOrEmpty(name))
            return;

        var expression = new Expression(value, hierarchical, level);
        if (!expression.PrepareExpression())
        {
            return;
        }

        expressions[new ExpressionKey(name, level)] = expression;
    }

    /// <summary>
    /// Searches from the given level down to 0 and returns the first match that is not being
    /// calculated; level 2 starts at 4 instead, checking 4, 3, 2, 1 and 0. If every match is
    /// mid-calculation, the lowest-level one is returned, and calling Calculate on it raises the
    /// recursion error.
    /// </summary>
    private Expression? FindExpressionByParameterName(string parameterName, int level)
    {
        Expression result = null;
        if (level == 2)
            level = 4;
        do
        {
            if (expressions.TryGetValue(new ExpressionKey(parameterName, level--), out var parameter))
            {
                result = parameter;
                if (!parameter.DuringCalculation)
                    return parameter;
            }
        } while (level > -1);

        return result;
    }

    /// <summary>
    /// A name is reported only the first time a lookup finds it, however many formulas refer to it.
    /// </summary>
    private Expression? GetExpression(string parameterName, int level)
    {
        var expression = FindExpressionByParameterName(parameterName, level);
        if (expression != null && !processedParameters.Contains(parameterName))
        {
            ParameterProcessed?.Invoke(parameterName);
            processedParameters.Add(parameterName);
        }

        return expression;
    }

    /// <summary>
    /// Results are keyed by name alone, so when one name appears at several levels, the highest
    /// level, calculated last, wins. A digit-led unknown name gives #NAME?, while a recursion or
    /// format error keeps the raw value and logs a warning.
    /// </summary>
    public Dictionary<string?, string?> Evaluate()
    {
        var calculatedExpressions = new Dictionary<string?, string?>();
        foreach (var expressionPair in expressions)
        {
            try
            {
                calculatedExpressions[expressionPair.Key.Name] = expressionPair.Value.Calculate(GetExpression);
            }
            catch (InvalidExpressionException)
            {
                calculatedExpressions[expressionPair.Key.Name] = "#NAME?";
            }
            catch (Exception e) when (e is ArgumentException or FormatException)
            {
                calculatedExpressions[expressionPair.Key.Name] = expressionPair.Value.GetRawExpression();
                NLog.LogManager.GetCurrentClassLogger().Warn("[Evaluating formulas] {0}", e.Message);
            }
        }

        return calculatedExpressions;
    }

    /// <summary>
    /// Everything after the first character is computed. A null formula or any engine error yields
    /// #NAME? when useCalculationErrorString is set, and the formula unchanged otherwise; a result
    /// such as 7 or 2.5 becomes text in the invariant culture.
    /// </summary>
    public static string CalculateFormula(string? formula, bool useCalculationErrorString = false)
    {
        object? scalarResult;
        try
        {
            scalarResult = dataTable.Compute(formula.Substring(1), string.Empty);
        }
        catch
        {
            scalarResult = null;
        }

        if (scalarResult == null)
        {
            if (useCalculationErrorString)
                return "#NAME?";

            return formula;
        }

        return Convert.ToString(scalarResult, InvariantCultureUtils.InvariantCulture);
    }

    /// <summary>
    /// Returns the raw values by name, uncalculated; as in Evaluate, a higher level overwrites a
    /// lower one.
    /// </summary>
    public IReadOnlyDictionary<string?, string?> GetCollectedParameters()
    {
        var collectedParameters = new Dictionary<string?, string?>();
        foreach (var expressionPair in expressions)
            collectedParameters[expressionPair.Key.Name] = expressionPair.Value.RawValue;

        return collectedParameters;
    }
}
