/*
 * Code-behind that only loads the view's XAML-defined content.
 */
namespace Melnotro.ConstraintsManager.UI.Views.Design
{
    public partial class DesignDocumentView
    {
        public DesignDocumentView()
        {
            InitializeComponent();
        }
    }
}
