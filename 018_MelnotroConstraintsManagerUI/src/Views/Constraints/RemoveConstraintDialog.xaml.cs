/*
 * Code-behind for the dialog that confirms deleting a constraint profile. Its DialogResult reports
 * whether the user confirmed.
 */
using System.Windows;
using System.Windows.Input;
using Melnotro.ConstraintsManager.UI.ViewModels.Constraints;

namespace Melnotro.ConstraintsManager.UI.Views.Constraints
{
    public partial class RemoveConstraintDialog
    {
        private const string DialogType = "Constraint Profile";

        public RemoveConstraintDialog(DeleteUsedConstraintViewModel dataContext)
        {
            InitializeComponent();
            // For a SourceName of Alpha the title reads "Delete Constraint Profile: Alpha".
            Title = $"Delete {DialogType}: {dataContext.SourceName}";
            DataContext = dataContext;
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window and makes ShowDialog return this value.
            DialogResult = true;
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Escape answers the dialog as Cancel.
            if (e.Key == Key.Escape)
            {
                DialogResult = false;
            }
        }
    }
}
