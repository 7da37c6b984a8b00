// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items.Callout.CalloutAnchor: where a callout box stands.
using System.Windows;

namespace Melnotro.Designer.SystemDesign.Interfaces.Data.Document.Page.Items.Callout
{
    public class CalloutAnchor
    {
        public Point Point { get; set; }
    }
}
