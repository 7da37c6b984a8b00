/*
 * Wraps a schematic constraint rule as a parameter row. The base constructor is seeded with the
 * rule's name and description, and UpdateSchConstraint swaps the constraint and refreshes both.
 * GetDisplayName rewrites "Schematic ..." names as "Rule ..." and gives clearance rules a layer
 * suffix. For matrix rules that suffix is read from the scope expression.
 */
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.Interfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.ConstraintParameter;

public class ConstraintRuleWrapper : ConstraintParameterWrapper
{
    private const string Schematic = "Schematic ";
    private const string Rule = "Rule ";
    private const string Clearance = "Clearance";
    private const string OuterLayerName = " (Outer Layer)";
    private const string InnerLayerName = " (Inner Layer)";
    private const string ExistsOnLayerPrefix = "ExistsOnLayer('";
    public RT_SchConstraintsManager.ISchConstraint SchConstraint { get; private set; }

    /// <summary>
    /// True only for clearance matrix constraints, the only kind for which GetLayerName produces a
    /// suffix.
    /// </summary>
    public bool IsClearanceMatrixRule => SchConstraint is RT_SchConstraintsManager.ISchConstraintClearancesMatrixConstraint;

    public ConstraintRuleWrapper(
        RT_SchConstraintsManager.ISchConstraint schConstraint,
        ISchConstraintGroupEditDataObject dataObject)
        : base(schConstraint.GetName(), schConstraint.GetDescription(), dataObject)
    {
        SchConstraint = schConstraint;
    }

    public void UpdateSchConstraint(RT_SchConstraintsManager.ISchConstraint schConstraint)
    {
        // The constraint is replaced before Name and Value are reset, so that anything they
        // trigger sees the new constraint.
        SchConstraint = schConstraint;
        Name = schConstraint.GetName();
        Value = schConstraint.GetDescription();
    }

    protected override string GetDisplayName()
    {
        if (Name.StartsWith(Schematic))
        {
            // Example: "Schematic Width" loses its "Schematic " prefix and becomes "Rule Width".
            return Rule + Name[Schematic.Length..];
        }

        // Any name beginning with "Clearance" gets this form. Example: an outer-layer matrix rule
        // shows as "Rule Clearance (Outer Layer)".
        if (Name.StartsWith(Clearance))
        {
            return Rule + Clearance + GetLayerName();
        }

        return base.GetDisplayName();
    }

    private string GetLayerName()
    {
        // Constraints that are not clearance matrices, and unlisted layer types, get an empty
        // suffix.
        if (SchConstraint is RT_SchConstraintsManager.ISchConstraintClearancesMatrixConstraint matrixConstraint)
        {
            switch (matrixConstraint.GetLayerType())
            {
                case RT_SchConstraintsManager.SchConstraintClearancesMatrixLayer.Matrix:
                    return TryExtractLayerNameFromScope(matrixConstraint.GetScope2Expression(), out var layerName)
                        ? layerName
                        : string.Empty;
                case RT_SchConstraintsManager.SchConstraintClearancesMatrixLayer.Outer:
                    return OuterLayerName;
                case RT_SchConstraintsManager.SchConstraintClearancesMatrixLayer.Inner:
                    return InnerLayerName;
            }
        }

        return string.Empty;
    }

    private bool TryExtractLayerNameFromScope(string scopeExpression, out string layerName)
    {
        if (scopeExpression.StartsWith(ExistsOnLayerPrefix))
        {
            // Example: "ExistsOnLayer('Top')" splits on quotes into "ExistsOnLayer(", "Top" and
            // ")", giving " (Top)". Any other number of parts gives no suffix.
            var parts = scopeExpression.Split(new[] { '\'' });
            if (parts.Length == 3)
            {
                layerName = " (" + parts[1] + ")";
                return true;
            }
        }

        layerName = string.Empty;
        return false;
    }
}
