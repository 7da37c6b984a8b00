/*
 * Submits a TextBox's text through a bound SubmitCommand when Enter or Escape is pressed, and
 * whenever the box loses keyboard focus. The command is checked with CanExecute before each call,
 * and the handlers are removed again on detach.
 */
using System.Windows;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using DevExpress.Mvvm.UI.Interactivity;

namespace Melnotro.ConstraintsManager.UI.Views.Behaviors
{
    public class SubmitDataTextBoxBehavior : Behavior<TextBox>
    {
        public static readonly DependencyProperty SubmitCommandProperty = DependencyProperty.Register("SubmitCommand", typeof(ICommand), typeof(SubmitDataTextBoxBehavior), new PropertyMetadata());

        public ICommand SubmitCommand
        {
            get => (ICommand)GetValue(SubmitCommandProperty);
            set => SetValue(SubmitCommandProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewKeyDown += OnKeyDown;
            AssociatedObject.LostKeyboardFocus += OnLostFocus;
        }

        /// <summary>
        /// Losing focus submits just as Enter does, so leaving the box by clicking elsewhere or
        /// tabbing away also commits the text.
        /// </summary>
        private void OnLostFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            InvokeCommand(AssociatedObject.Text);
        }

        /// <summary>
        /// The key is not marked handled, so the key press still reaches the TextBox and any other
        /// handlers.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                InvokeCommand(AssociatedObject.Text);
            }

            if (e.Key == Key.Escape)
            {
                InvokeCommand(null);
            }
        }

        /// <summary>
        /// Does nothing when SubmitCommand is unbound or when CanExecute returns false.
        /// </summary>
        private void InvokeCommand(string value)
        {
            if (SubmitCommand != null && SubmitCommand.CanExecute(value))
            {
                SubmitCommand.Execute(AssociatedObject.Text);
            }
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewKeyDown -= OnKeyDown;
            AssociatedObject.LostKeyboardFocus -= OnLostFocus;
            base.OnDetaching();
        }
    }
}
