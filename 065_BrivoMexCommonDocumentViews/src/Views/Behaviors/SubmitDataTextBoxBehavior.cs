/*
 * Turns a text box into an inline editor that submits its text through a command. Setting
 * IsActivate to true loads Text into the box, focuses it and selects all. Return submits the
 * current text, Escape submits InvalidData, and losing keyboard focus submits the text unless a
 * key already did. The closedByKey flag links these paths and is reset on each activation.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Melnotro.Controls.Wpf;
using DevExpress.Mvvm.UI.Interactivity;

namespace BrivoMex.Common.DocumentViews.Views.Behaviors
{
    public class SubmitDataTextBoxBehavior : Behavior<TextBox>
    {
        /// <summary>
        /// Only a change to true activates; the callback fires only when the value changes, so it
        /// must return to false before it can activate again.
        /// </summary>
        public static readonly DependencyProperty IsActivateProperty = DependencyProperty.Register("IsActivate", typeof(bool), typeof(SubmitDataTextBoxBehavior), new PropertyMetadata(false, OnIsActivateChanged));

        public static readonly DependencyProperty SubmitCommandProperty = DependencyProperty.Register("SubmitCommand", typeof(ICommand), typeof(SubmitDataTextBoxBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(SubmitDataTextBoxBehavior), new PropertyMetadata(null));

        /// <summary>
        /// Always null; it is the value submitted on Escape instead of the box text.
        /// </summary>
        public static string InvalidData { get; } = null;


        /// <summary>
        /// Set after Return or Escape so the focus loss that follows does not submit a second time;
        /// cleared only in ActivateAssociatedObject.
        /// </summary>
        private bool closedByKey;

        private static void OnIsActivateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is SubmitDataTextBoxBehavior behavior && e.NewValue is bool isActivate && isActivate)
            {
                behavior.ActivateAssociatedObject(behavior.Text);
            }
        }
        
        public bool IsActivate
        {
            get => (bool)GetValue(IsActivateProperty);
            set => SetValue(IsActivateProperty, value);
        }

        public ICommand SubmitCommand
        {
            get => (ICommand)GetValue(SubmitCommandProperty);
            set => SetValue(SubmitCommandProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewKeyDown += OnKeyDown;
            AssociatedObject.LostKeyboardFocus += OnLostFocus;
        }

        private void ActivateAssociatedObject(string text)
        {
            closedByKey = false;
            // Queued at Background priority, so text, focus and selection are applied after
            // higher-priority dispatcher work such as layout and rendering.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, (System.Action)(() =>
            {
                AssociatedObject.Text = text;
                AssociatedObject.Focus();
                AssociatedObject.SelectAll();
            }));
        }

        private void OnLostFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!closedByKey)
            {
                InvokeCommand(AssociatedObject.Text);
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown sees the key before the text box does; the event is not marked
            // handled, so the key still reaches the box.
            if (e.Key == Key.Return)
            {
                InvokeCommand(AssociatedObject.Text);
                closedByKey = true;
            }

            if (e.Key == Key.Escape)
            {
                InvokeCommand(InvalidData);
                closedByKey = true;
            }
        }

        private void InvokeCommand(string value)
        {
            // A null command, or one whose CanExecute rejects the value, makes the submission a
            // silent no-op.
            if (SubmitCommand != null && SubmitCommand.CanExecute(value))
            {
                SubmitCommand.Execute(value);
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
