// Stand-in for the system-design editor's Melnotro.Designer.Templates.Primitives.RectangleTemplatePrimitive: a template rectangle.
using Melnotro.Designer.SystemDesign.UI.Graphics;

namespace Melnotro.Designer.Templates.Primitives
{
    public class RectangleTemplatePrimitive : SheetTemplatePrimitive
    {
        public ArgbColor Color { get; set; }
        public TemplateLineSize Size { get; set; }
        public bool IsTransparent { get; set; }
        public ArgbColor FillColor { get; set; }
    }
}
