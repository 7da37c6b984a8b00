namespace Melnotro.PCB.DocumentViews.ViewModels
{
    /// <summary>
    /// The grids of the rules and violations panel, as the view reports which one changed its selection.
    /// </summary>
    public enum GridTypes
    {
        RuleClasses,
        Rules,
        Violations,
        WaivedViolations
    }
}
