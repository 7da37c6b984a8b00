// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Connection.ConnectionPointDocumentItem: a connection end or bend point.
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Connection
{
    public class ConnectionPointDocumentItem : DrawingDocumentItem
    {
        public ConnectionPointDocumentItem() { }

        public ConnectionPointDocumentItem(int id) : base(id) { }


    }
}
