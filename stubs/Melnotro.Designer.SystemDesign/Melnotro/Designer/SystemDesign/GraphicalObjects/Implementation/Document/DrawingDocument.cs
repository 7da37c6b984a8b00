// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Document.DrawingDocument: a sheet that numbers its items.
namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Document
{
    public class DrawingDocument
    {
        private int lastItemId;

        public int GenItemId() => ++lastItemId;
    }
}
