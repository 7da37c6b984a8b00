// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items.Callout.CalloutSource: the item a callout points at.
namespace Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items.Callout
{
    public class CalloutSource
    {
        public int ItemId { get; set; }
    }
}
