using System;
using System.Windows;
using System.Windows.Input;
using Melnotro.ConstraintsManager.UI.Models.Constraint;
using Melnotro.ConstraintsManager.UI.ViewModels.Constraints;
using Melnotro.Controls.Wpf;

namespace Melnotro.ConstraintsManager.UI.Views.Constraints
{
    public partial class EditConstraintDialog
    {
        /// <summary>
        /// Used in the title for any added item that is not a group.
        /// </summary>
        private const string DialogType = "Constraint Profile";
        private readonly EditConstraintViewModel viewModel;

        public EditConstraintDialog(EditConstraintViewModel dataContext)
        {
            InitializeComponent();
            // Edit mode shows the item's name, and add mode shows the kind being added.
            Title = dataContext.IsEditMode ? "Edit " + dataContext.Name : "Add " + (dataContext.Type == ConstraintSetType.Group ? "Group" : DialogType);
            DataContext = dataContext;
            this.viewModel = dataContext;
            // Subscribes once per dialog; OnClosed unsubscribes on every closing path.
            viewModel.SubscribeNotifications();
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Escape closes as Cancel, because PreviewKeyDown sees the key before the child controls
        /// do.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                DialogResult = false;
            }
        }

        /// <summary>
        /// Every close, by a button that sets DialogResult or by the window's close button, ends here.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            viewModel.UnSubscribeNotifications();
            base.OnClosed(e);
        }
    }
}
