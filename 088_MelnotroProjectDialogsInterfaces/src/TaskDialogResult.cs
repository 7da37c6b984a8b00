namespace Melnotro.ProjectDialogs.Interfaces
{
    /// <summary>
    /// The button a task dialog was closed with; the additional options are ButtonId2, ButtonId3 in order.
    /// </summary>
    public enum TaskDialogResult
    {
        Cancel,
        ButtonId2,
        ButtonId3,
        Other
    }
}
