/*
 * Code-behind for the create dialog; the constructor loads the XAML, and CreateDialogRunner
 * supplies the view model.
 */
using Melnotro.Controls.Wpf;

using System.Windows;
namespace Melnotro.ProjectDialogs.UI
{
    /// <summary>
    /// Interaction logic for CreateProjectDialog.xaml
    /// </summary>
    public partial class CreateProjectDialog
    {
        public CreateProjectDialog ()
        {
            this.InitializeComponent ();
        }
    }
}
