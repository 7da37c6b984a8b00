namespace Melnotro.Edp.UI.Controls.HarnessCovering
{
    /// <summary>What is wrong with an item a covering covers; None when nothing is.</summary>
    public enum HarnessCoveringIssueType
    {
        None,
        NoLength,
        NoCoveringIssue
    }
}
