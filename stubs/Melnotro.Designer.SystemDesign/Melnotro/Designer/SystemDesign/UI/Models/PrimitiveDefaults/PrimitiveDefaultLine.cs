// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Models.PrimitiveDefaults.PrimitiveDefaultLine: the default look of a new line.
using Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles;

namespace Melnotro.Designer.SystemDesign.UI.Models.PrimitiveDefaults
{
    public class PrimitiveDefaultLine
    {
        public LineStyle LineStyle { get; set; }
    }
}
