// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Connection.ConnectionGroupDrawingDocumentItem: the group of branches of one connection.
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Connection
{
    public class ConnectionGroupDrawingDocumentItem : DrawingDocumentItem
    {
        public ConnectionGroupDrawingDocumentItem() { }

        public ConnectionGroupDrawingDocumentItem(int id) : base(id) { }

        public override DrawingDocumentItemType ItemType => DrawingDocumentItemType.ConnectionGroup;
        public string Designator { get; set; }
        public LogicalConnection LogicalConnection { get; set; }
    }
}
