/*
 * Takes over the Enter key for any element inside the attached element during the preview phase.
 * The focused element's command runs when it can execute; otherwise a toggle button flips;
 * otherwise focus moves to the next element.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using Control = System.Windows.Controls.Control;
using ToggleButton = System.Windows.Controls.Primitives.ToggleButton;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls.PadViaLayerEditors.LayerEditor
{
    public class HandleEnterKeyPressBehavior : Behavior<UIElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.PreviewKeyDown += DataGridEx_PreviewKeyDown;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.PreviewKeyDown -= DataGridEx_PreviewKeyDown;
        }

        private static void DataGridEx_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.OriginalSource is not UIElement element)
            {
                return;
            }

            if (e.Key != Key.Enter)
            {
                return;
            }

            // The key is marked handled before any branch, so Enter is consumed in every case,
            // including when only focus moves.
            e.Handled = true;

            if (element is ICommandSource commandSource
                && commandSource.Command != null
                && commandSource.Command.CanExecute(commandSource.CommandParameter))
            {
                commandSource.Command.Execute(commandSource.CommandParameter);
                return;
            }

            if (element is ToggleButton toggleButton)
            {
                // IsChecked is a nullable bool; negating null gives null, so an indeterminate
                // button stays indeterminate.
                toggleButton.IsChecked = !toggleButton.IsChecked;
                return;
            }

            // Also reached when the element has a command whose CanExecute returns false.
            element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }
    }
}
