// Stand-in for the system-design editor's Melnotro.Designer.Templates.Primitives.LabelTemplatePrimitive: a template label.
namespace Melnotro.Designer.Templates.Primitives
{
    public class LabelTemplatePrimitive : SheetTemplatePrimitive
    {
        public string Text { get; set; }
        public TemplatePrimitiveFont Font { get; set; }
        public TemplatePrimitiveRotation Orientation { get; set; }
    }
}
