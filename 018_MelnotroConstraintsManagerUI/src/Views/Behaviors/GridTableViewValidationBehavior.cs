/*
 * Routes the table view's cell validation through a bindable command, so a view model decides
 * whether a cell value is valid and what error to show.
 */
using System.Windows;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using ValidationEventArgs = DevExpress.Xpf.Editors.ValidationEventArgs;

namespace Melnotro.ConstraintsManager.UI.Views.Behaviors
{
    public class GridTableViewValidationBehavior : Behavior<TableView>
    {
        public static readonly DependencyProperty ValidateCommandProperty =
            DependencyProperty.Register("ValidateCommand", typeof(ICommand), typeof(GridTableViewValidationBehavior),
                null);

        public ICommand ValidateCommand
        {
            get => (ICommand)GetValue(ValidateCommandProperty);
            set => SetValue(ValidateCommandProperty, value);
        }

        protected override void OnAttached()
        {
            AssociatedObject.ValidateCell += AssociatedObject_Validate;
        }

        private void AssociatedObject_Validate(object sender, GridCellValidationEventArgs e)
        {
            // Without a command the event is left unhandled and the grid's own validation result
            // stands.
            if (ValidateCommand != null)
            {
                // IsValid starts true, so a command that never touches it accepts the value. The
                // command reports back by setting IsValid and ErrorContent on this object, and
                // both are copied into the event.
                var dataContext = new GridCellValidationParameters
                {
                    Value = e.Value,
                    IsValid = true
                };

                ValidateCommand.Execute(dataContext);

                e.IsValid = dataContext.IsValid;
                e.ErrorContent = dataContext.ErrorContent;
                e.Handled = true;
            }
        }
    }
}
