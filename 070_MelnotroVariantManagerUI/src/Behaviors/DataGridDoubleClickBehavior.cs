/*
 * Runs a bound command when the attached element is double-clicked. Attaching subscribes to the
 * tunnelling PreviewMouseDown event and detaching removes that subscription. The handler passes
 * qualifying presses to Command with CommandParameter.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Melnotro.VariantManager.UI.Behaviors
{
    internal class DataGridDoubleClickBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(DataGridDoubleClickBehavior),
                new PropertyMetadata(null));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(DataGridDoubleClickBehavior),
                new PropertyMetadata(null));

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand) GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.PreviewMouseDown += OnPreviewMouseDown;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewMouseDown -= OnPreviewMouseDown;

            base.OnDetaching();
        }

        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // ClickCount grows with each rapid press. The second press of a double click arrives
            // with 2, and a quick third press arrives with 3 and also runs the command. Single
            // presses return here.
            if (e.ClickCount < 2)
            {
                return;
            }

            // Command may be unbound, so it is checked for null and CanExecute first. The event is
            // left unhandled, so the press keeps routing to the element.
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }
    }
}
