// Stand-in for the system-design editor's Melnotro.Designer.Templates.Primitives.TemplatePrimitiveFont: a template label font.
using Melnotro.Designer.SystemDesign.UI.Graphics;

namespace Melnotro.Designer.Templates.Primitives
{
    public class TemplatePrimitiveFont
    {
        public double Size { get; set; }
        public ArgbColor Color { get; set; }
        public string FontName { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
        public bool StrikeOut { get; set; }
    }
}
