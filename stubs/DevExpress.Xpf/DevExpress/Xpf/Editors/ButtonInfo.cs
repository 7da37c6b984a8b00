// Stand-in for DevExpress.Xpf.Editors.ButtonInfo: an editor's button; its grid view is found through DataControlBase.GetActiveView.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class ButtonInfo : DependencyObject
    {
    }
}
