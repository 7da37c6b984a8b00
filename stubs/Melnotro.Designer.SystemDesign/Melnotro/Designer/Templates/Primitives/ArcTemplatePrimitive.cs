// Stand-in for the system-design editor's Melnotro.Designer.Templates.Primitives.ArcTemplatePrimitive: a template arc.
using Melnotro.Designer.SystemDesign.UI.Graphics;

namespace Melnotro.Designer.Templates.Primitives
{
    public class ArcTemplatePrimitive : SheetTemplatePrimitive
    {
        public ArgbColor Color { get; set; }
        public TemplateLineSize Size { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        public double Radius { get; set; }
    }
}
