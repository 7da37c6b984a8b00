namespace Melnotro.PCB.DocumentViews.Models.Gloss
{
    /// <summary>
    /// How hard gloss retrace smooths the selected routes.
    /// </summary>
    public enum GlossEffortType
    {
        None,
        Weak,
        Strong
    }
}
