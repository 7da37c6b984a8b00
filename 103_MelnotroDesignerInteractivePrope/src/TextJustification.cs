namespace Melnotro.Designer.InteractiveProperties.Common
{
    /// <summary>
    /// Text alignment shared by the board and schematic providers.
    /// </summary>
    public enum TextJustification
    {
        Manual,
        TopLeft,
        TopCenter,
        TopRight,
        CenterLeft,
        CenterCenter,
        CenterRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
        None
    }
}
