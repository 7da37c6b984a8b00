namespace BrivoMex.Common.DocumentViews.Models
{
    /// <summary>
    /// The state of a dashboard step: not checked yet, ready, or with problems to fix.
    /// </summary>
    public enum StepStatus
    {
        Unknown,
        Done,
        NeedFixes,
    }
}
