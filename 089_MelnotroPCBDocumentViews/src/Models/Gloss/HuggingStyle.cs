namespace Melnotro.PCB.DocumentViews.Models.Gloss
{
    /// <summary>
    /// How retraced routes hug obstacles: with angled corners, arcs, or both.
    /// </summary>
    public enum HuggingStyle
    {
        Degrees,
        Rounded,
        Mixed
    }
}
