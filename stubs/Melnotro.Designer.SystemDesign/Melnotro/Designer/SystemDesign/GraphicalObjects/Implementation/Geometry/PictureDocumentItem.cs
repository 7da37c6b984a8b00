// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Geometry.PictureDocumentItem: a picture.
using System.Drawing;
using System.Windows;
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Geometry
{
    public class PictureDocumentItem : DrawingDocumentItem
    {
        public PictureDocumentItem() { }

        public PictureDocumentItem(int id) : base(id) { }

        public Bitmap Bitmap { get; set; }
        public Rect Rect { get; set; }
    }
}
