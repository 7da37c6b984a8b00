// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1.PictureDocumentItemData: the saved form of a drawing item.
using System.Windows;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1
{
    public class PictureDocumentItemData : DrawingDocumentItemData
    {
        public byte[] Bitmap { get; set; }
        public Rect? Rect { get; set; }
    }
}
