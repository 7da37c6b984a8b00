// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.CalloutDocumentItem: a callout.
using System.Collections.Generic;
using Melnotro.Designer.SystemDesign.UI.Graphics.LineStyles;
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items.Callout;
using FontStyle = Melnotro.Designer.SystemDesign.UI.Graphics.Font.FontStyle;
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation
{
    public class CalloutDocumentItem : DrawingDocumentItem
    {
        public CalloutDocumentItem() { }

        public CalloutDocumentItem(int id) : base(id) { }

        public LineStyle LineStyle { get; set; }
        public FontStyle FontStyle { get; set; }
        public ArrowStyle ArrowStyle { get; set; }
        public List<CalloutSource> Sources { get; set; }
        public CalloutAnchor Anchor { get; set; }
    }
}
