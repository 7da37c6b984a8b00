// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items.DrawingDocumentItemType.
namespace Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items
{
    public enum DrawingDocumentItemType
    {
        Graphic,
        Connection,
        ConnectionGroup,
        LinkedProperty
    }
}
