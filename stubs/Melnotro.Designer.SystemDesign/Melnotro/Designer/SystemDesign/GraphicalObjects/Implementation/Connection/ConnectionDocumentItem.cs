// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Connection.ConnectionDocumentItem: one drawn branch of a connection.
using System.Collections.Generic;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Modules;
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Connection
{
    public class ConnectionDocumentItem : DrawingDocumentItem
    {
        public ConnectionDocumentItem() { }

        public ConnectionDocumentItem(int id) : base(id) { }

        public override DrawingDocumentItemType ItemType => DrawingDocumentItemType.Connection;
        public ConnectionGroupDrawingDocumentItem ConnectionGroup { get; set; }
        public LogicalConnection LogicalConnection { get; set; }
        public bool IsBranchStart { get; set; }
        public List<ModuleEntry> Entries { get; } = new List<ModuleEntry>();
    }
}
