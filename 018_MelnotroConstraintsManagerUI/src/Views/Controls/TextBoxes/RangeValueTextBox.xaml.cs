/*
 * Code-behind for a display/editor value field that swaps its two faces in the same way as
 * RangeDimValueEditBox. Here edit mode is entered from the got-focus, got-keyboard-focus and
 * preview-mouse-down handlers. It is left from the lost-focus and lost-keyboard-focus handlers.
 * Unlike that control, keyboard focus is not cleared before the inner text box is focused, and the
 * search goes through FindChildHelper. Value binds two-way and pushes each change into the
 * editor's binding.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Melnotro.ConstraintsManager.UI.Utils;
using Melnotro.Data.Dimensional;
using Melnotro.Data.Dimensional.Wpf;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.TextBoxes
{
    public partial class RangeValueTextBox
    {
        /// <summary>
        /// Every change refreshes the editor's Value binding from its source, so the editor follows
        /// this value while hidden.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(DimValue?), typeof(RangeValueTextBox), new FrameworkPropertyMetadata(ValueChanged) { BindsTwoWayByDefault = true });

        private static void ValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as RangeValueTextBox;
            // Skips quietly when d is another type, the editor part is null, or the editor's Value
            // property has no binding.
            control?.PART_Edit?.GetBindingExpression(DimValueEditBox.ValueProperty)?.UpdateTarget();
        }

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(RangeValueTextBox), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register(nameof(MinValue), typeof(DimValue?), typeof(RangeValueTextBox), new PropertyMetadata(null));

        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register(nameof(MaxValue), typeof(DimValue?), typeof(RangeValueTextBox), new PropertyMetadata(null));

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

        public RangeValueTextBox()
        {
            InitializeComponent();
        }

        private void OnDisplayGotFocus(object sender, RoutedEventArgs e)
        {
            OnGotFocusImpl();
        }

        /// <summary>
        /// Shared entry into edit mode for all three entry handlers; nothing happens while
        /// IsReadOnly is true.
        /// </summary>
        private void OnGotFocusImpl()
        {
            if (IsReadOnly) { return; }
            // Only the display part is checked for null; the editor is assumed present.
            if (PART_Display != null)
            {
                PART_Display.Visibility = Visibility.Collapsed;
                PART_Edit.Visibility = Visibility.Visible;
                PART_Edit.InvalidateVisual();
                // The binding is refreshed before Text is rewritten, so the editor text comes from
                // the current value, formatted with the editor's DimPreferences; a null value
                // gives null text.
                PART_Edit.GetBindingExpression(DimValueEditBox.ValueProperty)?.UpdateTarget();
                PART_Edit.Text = PART_Edit.Value?.ToString(null, PART_Edit.DimPreferences);

                // Searches for a standard WPF TextBox named PART_TextBox. If none is found, the
                // editor is shown but keyboard focus and the caret stay where they were.
                var child = FindChildHelper.FindChild<System.Windows.Controls.TextBox>(PART_Edit, "PART_TextBox");
                if (child != null)
                {
                    System.Windows.Input.Keyboard.Focus(child);
                    // The editor caret starts at the display's caret index, for example 5 stays 5.
                    child.CaretIndex = PART_Display.CaretIndex;
                }
            }
        }

        private void OnEditLostFocus(object sender, RoutedEventArgs e)
        {
            OnLostFocus();
        }

        /// <summary>
        /// Shared exit from edit mode for both lost-focus handlers.
        /// </summary>
        private void OnLostFocus()
        {
            if (IsReadOnly) { return; }    
            // Only the editor part is null-checked; the display is used directly.
            if (PART_Edit != null)
            {
                PART_Display.Visibility = Visibility.Visible;
                PART_Edit.Visibility = Visibility.Collapsed;
                // Re-reads the display's Text binding so it reflects the value left by editing.
                PART_Display.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty)?.UpdateTarget();
            }
        }

        private void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            OnGotFocusImpl();
        }

        private void OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            OnLostFocus();
        }

        private void OnPreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            OnGotFocusImpl();
        }
    }
}
