// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Editing.DrawingItemEditingData: one item being edited.
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Editing
{
    public class DrawingItemEditingData
    {
        public DrawingDocumentItem Item { get; set; }
    }
}
