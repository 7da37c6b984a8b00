namespace BrivoMex.Common.DocumentViews.ViewModels.Verification
{
    /// <summary>
    /// Where a component without a model stands in an automatic model assignment.
    /// </summary>
    public enum AutoAssignState
    {
        None,
        Waiting,
        InProgress,
        Failed
    }
}
