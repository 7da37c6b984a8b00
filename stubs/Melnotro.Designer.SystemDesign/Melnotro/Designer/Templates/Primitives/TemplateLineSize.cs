// Stand-in for the system-design editor's Melnotro.Designer.Templates.Primitives.TemplateLineSize.
namespace Melnotro.Designer.Templates.Primitives
{
    public enum TemplateLineSize
    {
        ZeroSize,
        Small,
        Medium,
        Large
    }
}
