// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Geometry.RegionDocumentItem: a filled region.
using System;
using Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles;
using Melnotro.Designer.SdDrawing.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Geometry
{
    public class RegionDocumentItem : DrawingDocumentItem
    {
        public RegionDocumentItem() { }

        public RegionDocumentItem(int id) : base(id) { }

        public LineStyle LineStyle { get; set; }
        public FillStyle FillStyle { get; set; }
        public event EventHandler SegmentsChanged;
        
        public void NotifySegmentsChanged() => SegmentsChanged?.Invoke(this, EventArgs.Empty);
    }
}
