using System.Windows.Controls;

namespace Melnotro.VariantManager.UI.Views.Controls
{
    /// <summary>
    /// The rows of a content view (groups or variant components) in a grid.
    /// </summary>
    public partial class ContentGridView : UserControl
    {
        public ContentGridView()
        {
            InitializeComponent();
        }
    }
}
