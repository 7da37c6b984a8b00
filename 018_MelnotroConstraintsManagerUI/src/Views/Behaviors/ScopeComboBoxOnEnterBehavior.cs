/*
 * Lets a ComboBox submit through a bound command when Enter is pressed. A click on an item in the
 * open drop-down becomes the same submit: the behavior selects that item and raises a synthetic
 * Enter key event. After each submit, the box is either cleared or set to the submitted parameter,
 * depending on ClearOnSubmit.
 */
using System.Windows;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using DevExpress.Mvvm.UI.Interactivity;

namespace Melnotro.ConstraintsManager.UI.Views.Behaviors
{
    public class ScopeComboBoxOnEnterBehavior : Behavior<ComboBox>
    {
        public static readonly DependencyProperty AddNewItemCommandProperty = DependencyProperty.Register("AddNewItemCommand", typeof(ICommand), typeof(ScopeComboBoxOnEnterBehavior), new PropertyMetadata());
        /// <summary>
        /// Backs AddNewItemParameter, the value passed to AddNewItemCommand on submit. The submit
        /// reads this property, not SelectedItem.
        /// </summary>
        public static readonly DependencyProperty AddNewItemParameterProperty = DependencyProperty.Register("AddNewItemParameter", typeof(object), typeof(ScopeComboBoxOnEnterBehavior), new PropertyMetadata(null));
        /// <summary>
        /// Defaults to false. In that case the selection is set to the submitted parameter after
        /// each submit.
        /// </summary>
        public static readonly DependencyProperty ClearOnSubmitProperty = DependencyProperty.Register("ClearOnSubmit", typeof(bool), typeof(ScopeComboBoxOnEnterBehavior), new PropertyMetadata(false));

        #region Properties
        public bool ClearOnSubmit
        {
            get => (bool)GetValue(ClearOnSubmitProperty);
            set => SetValue(ClearOnSubmitProperty, value);
        }

        public object AddNewItemParameter
        {
            get => GetValue(AddNewItemParameterProperty);
            set => SetValue(AddNewItemParameterProperty, value);
        }
        
        public ICommand AddNewItemCommand
        {
            get => (ICommand)GetValue(AddNewItemCommandProperty);
            set => SetValue(AddNewItemCommandProperty, value);
        }
        #endregion

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewKeyDown += OnKeyDown;
            AssociatedObject.PreviewMouseDown += OnMouseDown;
        }

        /// <summary>
        /// Only clicks made while the drop-down is open are handled.
        /// </summary>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (AssociatedObject.IsDropDownOpen)
            {
                var originalSource = e.OriginalSource as FrameworkElement;
                var originalElement = originalSource;
                // Clicks on elements inside a CheckBox template are excluded, so toggling a check
                // box in the list does not select or submit.
                if (originalSource != null && originalElement.DataContext != null && !Equals(originalElement.DataContext, AssociatedObject.DataContext) && !(originalElement.TemplatedParent is CheckBox))
                {
                    // The clicked element's DataContext is taken as the item; elements that only
                    // inherit the combo's own DataContext do not qualify.
                    AssociatedObject.SelectedItem = originalElement.DataContext;
                    var presentationSource = PresentationSource.FromVisual(AssociatedObject);
                    if (presentationSource != null)
                    {
                        // Raises a Return key event as PreviewKeyDown on the combo. OnKeyDown
                        // receives it and runs the same submit path as a real Enter key. Without a
                        // PresentationSource, the item is selected but nothing is submitted.
                        var enterKeyEvt = new KeyEventArgs(Keyboard.PrimaryDevice, presentationSource, 0, Key.Return) { RoutedEvent = Keyboard.PreviewKeyDownEvent };
                        AssociatedObject.RaiseEvent(enterKeyEvt);
                    }
                }
            }
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewMouseDown -= OnMouseDown;
            AssociatedObject.PreviewKeyDown -= OnKeyDown;
            base.OnDetaching();
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                AddSelectedItem(AddNewItemParameter);
            }
        }

        /// <summary>
        /// The command runs only if it is bound and CanExecute accepts the parameter, but the reset
        /// of the selection below runs either way.
        /// </summary>
        private void AddSelectedItem(object scope)
        {
            if (AddNewItemCommand != null && AddNewItemCommand.CanExecute(scope))
            {
                AddNewItemCommand.Execute(scope);
            }

            if (ClearOnSubmit)
            {
                // Clearing both SelectedItem and Text also empties any text typed into an editable
                // box.
                AssociatedObject.SelectedItem = null;
                AssociatedObject.Text = null;
                return;
            }

            AssociatedObject.SelectedItem = scope;
        }
    }
}
