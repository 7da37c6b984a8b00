namespace Melnotro.Designer.InteractiveProperties.Contracts.FontsSubstitution
{
    /// <summary>
    /// Which texts, or which job, a check for fonts that are not installed looks at.
    /// </summary>
    public enum CheckFontFor
    {
        None,
        Any,
        All,
        AllTextObjects,
        TrueTypeText,
        TrueTypeAndStrokeTexts,
        Designator,
        Comment,
        CopyTo,
        BuildGerber,
        FABRICATION_OUTPUT
    }
}
