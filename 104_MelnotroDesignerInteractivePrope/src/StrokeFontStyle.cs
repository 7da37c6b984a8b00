/*
 * Stroke font styles; numbering starts at 1, so 0 matches no member.
 */
namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    public enum StrokeFontStyle
    {
        Default = 1,
        SansSerif = 2,
        Serif = 3
    }
}
