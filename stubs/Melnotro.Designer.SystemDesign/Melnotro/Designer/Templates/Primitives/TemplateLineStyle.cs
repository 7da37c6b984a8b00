// Stand-in for the system-design editor's Melnotro.Designer.Templates.Primitives.TemplateLineStyle.
namespace Melnotro.Designer.Templates.Primitives
{
    public enum TemplateLineStyle
    {
        Solid,
        Dashed,
        Dotted,
        DashDotted
    }
}
