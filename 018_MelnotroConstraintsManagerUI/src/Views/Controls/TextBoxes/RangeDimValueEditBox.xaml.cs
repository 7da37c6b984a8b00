/*
 * Code-behind for a value field with two faces: a display text box at rest, and a
 * dimensional-value edit box while editing. A press on the display, or focus on it, swaps in the
 * editor. The editor's value is refreshed from its binding and its text is rewritten from that
 * value. Keyboard focus and the caret then move into the editor's inner text box, which is found
 * by a visual-tree search. When the editor loses focus, the display returns and its text is
 * refreshed. Both swaps do nothing while IsReadOnly is true.
 */
using System.Windows;
using System.Windows.Media;
using Melnotro.Data.Dimensional;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.TextBoxes
{
    public partial class RangeDimValueEditBox
    {
        /// <summary>
        /// Binds two-way by default, and each change runs ValueChanged. That makes the editor's
        /// Value binding re-read its source, so the editor tracks this value even while hidden.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(DimValue?), typeof(RangeDimValueEditBox), new FrameworkPropertyMetadata(ValueChanged) { BindsTwoWayByDefault = true });

        private static void ValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as RangeDimValueEditBox;
            // Each null-conditional step stops quietly. This happens when d is another type, the
            // editor part is not yet created, or the editor's Value property has no binding.
            control?.PART_Edit?.GetBindingExpression(Data.Dimensional.Wpf.DimValueEditBox.ValueProperty)?.UpdateTarget();
        }

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(RangeDimValueEditBox), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register(nameof(MinValue), typeof(DimValue?), typeof(RangeDimValueEditBox), new PropertyMetadata(null));

        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register(nameof(MaxValue), typeof(DimValue?), typeof(RangeDimValueEditBox), new PropertyMetadata(null));

        public static readonly DependencyProperty NavigateCommandProperty =
            DependencyProperty.Register(nameof(NavigateCommand), typeof(System.Windows.Input.ICommand), typeof(RangeDimValueEditBox), new PropertyMetadata(null));

        public static readonly DependencyProperty NavigateCommandParameterProperty =
            DependencyProperty.Register(nameof(NavigateCommandParameter), typeof(object), typeof(RangeDimValueEditBox), new PropertyMetadata(null));

        public object NavigateCommandParameter
        {
            get => GetValue(NavigateCommandParameterProperty);
            set => SetValue(NavigateCommandParameterProperty, value);
        }

        public System.Windows.Input.ICommand NavigateCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(NavigateCommandProperty);
            set => SetValue(NavigateCommandProperty, value);
        }

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        public DimValue? MaxValue
        {
            get => (DimValue?)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        public DimValue? MinValue
        {
            get => (DimValue?)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        public DimValue? Value
        {
            get => (DimValue?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public RangeDimValueEditBox()
        {
            InitializeComponent();
        }

        private void OnDisplayGotFocus(object sender, RoutedEventArgs e)
        {
            OnGotFocusImpl();
        }

        /// <summary>
        /// Entry into edit mode; it runs both from the display's focus handler and from the preview
        /// mouse press.
        /// </summary>
        private void OnGotFocusImpl()
        {
            if (IsReadOnly) { return; }
            // Only the display part is null-checked here; the editor is used directly.
            if (PART_Display != null)
            {
                PART_Display.Visibility = Visibility.Collapsed;
                PART_Edit.Visibility = Visibility.Visible;
                PART_Edit.InvalidateVisual();
                // Refreshing the binding must come first, so the text written next comes from the
                // current bound value rather than a stale one. A null value leaves the text null.
                PART_Edit.GetBindingExpression(Data.Dimensional.Wpf.DimValueEditBox.ValueProperty)?.UpdateTarget();
                // Formatted with the editor's own DimPreferences, so the editor text can differ
                // from what the display showed.
                PART_Edit.Text = PART_Edit.Value?.ToString(null, PART_Edit.DimPreferences);
                // Keyboard focus is dropped from the display before it is moved into the editor's
                // inner box.
                System.Windows.Input.Keyboard.ClearFocus();
                // Looks up the inner text box by the name PART_TextBox. If it is not found, the
                // editor shows but gets no keyboard focus and no caret position.
                var child = FindChild<Melnotro.Controls.Wpf.TextBox>(PART_Edit, "PART_TextBox");
                if (child != null)
                {
                    System.Windows.Input.Keyboard.Focus(child);
                    // Carries the caret over, so editing starts at the display's caret index; for
                    // example, index 3 in the display becomes index 3 in the editor.
                    child.CaretIndex = PART_Display.CaretIndex;
                }
            }
        }

        private void OnEditLostFocus(object sender, RoutedEventArgs e)
        {
            OnLostFocus();
        }

        /// <summary>
        /// Exit from edit mode; it runs from the editor's lost-focus handler and is skipped while
        /// IsReadOnly is true.
        /// </summary>
        private void OnLostFocus()
        {
            if (IsReadOnly) { return; }
            if (PART_Edit != null)
            {
                PART_Display.Visibility = Visibility.Visible;
                PART_Edit.Visibility = Visibility.Collapsed;
                // Re-reads the display's Text binding so it shows the value that editing left
                // behind.
                PART_Display.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty)?.UpdateTarget();
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree that returns the first match. A match is a child
        /// of type T whose Name equals childName, or any T when childName is null or empty. A child
        /// of type T with the wrong name is skipped, and its own children are not searched; only
        /// children that are not T are descended into. Example: editor → Border → Grid → TextBox
        /// named PART_TextBox. The search recurses through Border and Grid and returns the TextBox.
        /// Null parent or no match gives null.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            // Confirm parent is valid.
            if (parent == null)
            {
                return null;
            }

            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // If the child is not of the request child type child
                if (!(child is T))
                {
                    // recursively drill down the tree
                    foundChild = FindChild<T>(child, childName);

                    // If the child is found, break so we do not overwrite the found child.
                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    // If the child's name is set for search
                    var frameworkElement = child as FrameworkElement;
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        // if the child's name is of the request name
                        foundChild = (T)child;
                        break;
                    }
                }
                else
                {
                    // child element found.
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }

        /// <summary>
        /// A press also enters edit mode, so it works even when the display already has focus and
        /// no new focus event would fire.
        /// </summary>
        private void OnPreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            OnGotFocusImpl();
        }
    }
}
