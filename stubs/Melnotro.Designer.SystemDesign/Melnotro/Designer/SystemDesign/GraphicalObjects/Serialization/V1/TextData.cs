// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1.TextData: the saved form of a drawing item.
using System.Windows;
using Melnotro.Designer.SystemDesign.UI.Graphics;
using Melnotro.Designer.SdDrawing.Interfaces.Data.Document.Page.Items.Board;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1
{
    public class TextData : DrawingDocumentItemData
    {
        public int? FontStyleId { get; set; }
        public bool? UseDocumentFont { get; set; }
        public string Text { get; set; }
        public ArgbColor? Color { get; set; }
        public Rect? Rect { get; set; }
        public OrthogonalRotation? Rotation { get; set; }
    }
}
