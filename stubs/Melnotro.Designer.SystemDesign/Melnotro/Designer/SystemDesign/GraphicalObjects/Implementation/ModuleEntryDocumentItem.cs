// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.ModuleEntryDocumentItem: an entry docked on a module.
using Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles;
using Melnotro.Designer.SdDrawing.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page;
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation
{
    public class ModuleEntryDocumentItem : DrawingDocumentItem
    {
        public ModuleEntryDocumentItem() { }

        public ModuleEntryDocumentItem(int id) : base(id) { }

        public LineStyle LineStyle { get; set; }
        public FillStyle FillStyle { get; set; }
        public BaseLogicalObject LogicalObject { get; set; }
        public ModuleSide DockedToModuleSide { get; set; }
    }
}
