// Stand-in for the system-design editor's Melnotro.Designer.Templates.Primitives.TemplatePrimitiveRotation.
namespace Melnotro.Designer.Templates.Primitives
{
    public enum TemplatePrimitiveRotation
    {
        Rotate0,
        Rotate90,
        Rotate180,
        Rotate270
    }
}
