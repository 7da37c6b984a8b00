/*
 * Delimiter runs from SplitExpression keep the base element's trimmed, escaped text.
 */
namespace Melnotro.Sch.Base.Utils.FormulaEvaluator;

public class ExpressionConstant : ExpressionElement
{
    public const string ScriptFunctionName = "CalculateFormula";
}
