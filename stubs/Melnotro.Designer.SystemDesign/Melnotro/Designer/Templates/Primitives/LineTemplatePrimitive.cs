// Stand-in for the system-design editor's Melnotro.Designer.Templates.Primitives.LineTemplatePrimitive: a template line.
using System.Windows;
using Melnotro.Designer.SystemDesign.UI.Graphics;

namespace Melnotro.Designer.Templates.Primitives
{
    public class LineTemplatePrimitive : SheetTemplatePrimitive
    {
        public ArgbColor Color { get; set; }
        public TemplateLineStyle Style { get; set; }
        public TemplateLineSize Size { get; set; }
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
    }
}
