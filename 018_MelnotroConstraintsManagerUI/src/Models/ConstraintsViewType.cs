namespace Melnotro.ConstraintsManager.UI.Models
{
    /// <summary>
    /// The pages of the constraints editor.
    /// </summary>
    public enum ConstraintsViewType
    {
        Design,
        Advanced
    }
}
