// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.TextDocumentItem: a text label.
using System.Windows;
using Melnotro.Designer.SystemDesign.UI.Graphics;
using Melnotro.Designer.SdDrawing.Interfaces.Data.Document.Page.Items.Board;
using FontStyle = Melnotro.Designer.SystemDesign.UI.Graphics.Font.FontStyle;
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation
{
    public class TextDocumentItem : DrawingDocumentItem
    {
        public TextDocumentItem() { }

        public TextDocumentItem(int id) : base(id) { }

        public FontStyle Font { get; set; }
        public bool UseDocumentFont { get; set; }
        public string Text { get; set; }
        public ArgbColor Color { get; set; }
        public Rect Rect { get; set; }
        public OrthogonalRotation Rotation { get; set; }
    }
}
