using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace Melnotro.Comments.UI.Views
{
    /// <summary>
    /// The host panel that carries the WPF comments panel.
    /// </summary>
    public class CommentsViewerPanelForm : DXP.ServerPanelForm
    {
        public void Initialize(CommentsPanelView view)
        {
            Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = view });
        }
    }
}
