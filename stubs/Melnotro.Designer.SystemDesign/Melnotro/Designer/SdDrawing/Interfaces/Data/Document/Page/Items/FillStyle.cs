// Stand-in for the system-design editor's Melnotro.Designer.SdDrawing.Interfaces.Data.Document.Page.Items.FillStyle: a fill colour.
using Melnotro.Designer.SystemDesign.UI.Graphics;

namespace Melnotro.Designer.SdDrawing.Interfaces.Data.Document.Page.Items
{
    public class FillStyle
    {
        public ArgbColor Color { get; set; }
    }
}
