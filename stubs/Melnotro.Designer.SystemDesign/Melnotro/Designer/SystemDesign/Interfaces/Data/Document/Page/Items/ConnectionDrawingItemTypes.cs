// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items.ConnectionDrawingItemTypes.
namespace Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items
{
    public enum ConnectionDrawingItemTypes
    {
        Branch
    }
}
