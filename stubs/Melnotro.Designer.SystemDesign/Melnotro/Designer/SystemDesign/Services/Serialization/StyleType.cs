// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Services.Serialization.StyleType.
namespace Melnotro.Designer.SystemDesign.Services.Serialization
{
    public enum StyleType
    {
        FontStyle,
        LineStyle,
        FillStyle,
        ArrowStyle
    }
}
