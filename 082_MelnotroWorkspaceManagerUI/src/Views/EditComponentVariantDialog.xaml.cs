/*
 * Loads the dialog's XAML layout; the provider assigns its view model afterward.
 */
using System.Windows;

namespace Melnotro.WorkspaceManager.UI.Views
{
    public partial class EditComponentVariantDialog
    {
        public EditComponentVariantDialog()
        {
            this.InitializeComponent();
        }
    }
}
