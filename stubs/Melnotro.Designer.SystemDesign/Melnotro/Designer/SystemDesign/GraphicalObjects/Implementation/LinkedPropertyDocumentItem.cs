// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.LinkedPropertyDocumentItem: a property label linked to a logical object.
using Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation;
using FontStyle = Melnotro.Designer.SystemDesign.UI.Graphics.Font.FontStyle;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation
{
    public class LinkedPropertyDocumentItem : DrawingDocumentItem
    {
        public LinkedPropertyDocumentItem(int id, BaseLogicalObject source, string propertyNamePath, string propertyValuePath) : base(id)
        {
            Source = source;
            PropertyNamePath = propertyNamePath;
            PropertyValuePath = propertyValuePath;
        }

        public override DrawingDocumentItemType ItemType => DrawingDocumentItemType.LinkedProperty;
        public BaseLogicalObject Source { get; set; }
        public string PropertyNamePath { get; }
        public string PropertyValuePath { get; }
        public FontStyle PropertyFont { get; set; }
        public FontStyle Font => PropertyFont;
        public string Name { get; set; }
        public string Value { get; set; }
        public LinkedPropertyGroupType Group { get; set; }
    }
}
