// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Interfaces.UI.DrawingHitTestResult: an item found under the cursor.
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;

namespace Melnotro.Designer.SystemDesign.Interfaces.UI
{
    public class DrawingHitTestResult
    {
        public DrawingDocumentItem DrawingItem { get; set; }
    }
}
