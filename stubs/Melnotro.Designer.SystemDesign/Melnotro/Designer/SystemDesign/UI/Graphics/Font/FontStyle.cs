// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Graphics.Font.FontStyle: a text font.
using Melnotro.Designer.SystemDesign.UI.Graphics;

namespace Melnotro.Designer.SystemDesign.UI.Graphics.Font
{
    public class FontStyle
    {
        public double Size { get; set; }
        public ArgbColor Color { get; set; }
        public string FamilyName { get; set; }
        public FontDecorationFlags Decorations { get; set; }
    }
}
