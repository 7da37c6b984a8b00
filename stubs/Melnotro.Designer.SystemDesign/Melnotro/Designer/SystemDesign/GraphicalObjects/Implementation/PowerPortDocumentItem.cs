// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.PowerPortDocumentItem: a power port.
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation
{
    public class PowerPortDocumentItem : DrawingDocumentItem
    {
        public PowerPortDocumentItem() { }

        public PowerPortDocumentItem(int id) : base(id) { }


    }
}
