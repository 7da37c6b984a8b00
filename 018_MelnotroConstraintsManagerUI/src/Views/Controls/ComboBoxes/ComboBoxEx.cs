/*
 * Extends the library ComboBox so that replacing ItemsSource can be kept from pushing a reset
 * selection back through bindings. When PreventSelectedItemSourceUpdateOnItemsSourceChange is
 * true, OnItemsSourceChanged detaches the SelectedItem and SelectedValue bindings, lets the base
 * class handle the new source, and then reattaches the same Binding objects. With the flag false,
 * the base behaviour runs unchanged.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Melnotro.Controls.Wpf;
using ComboBox = Melnotro.Controls.Wpf.ComboBox;
using Selector = System.Windows.Controls.Primitives.Selector;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.ComboBoxes
{
    /// <summary>
    /// Specifies a ComboBox control.
    /// </summary>
    public class ComboBoxEx : ComboBox
    {
        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="ComboBox.ItemsSource"/> property change will reset the <see cref="ComboBox.SelectedValue"/> and <see cref="ComboBox.SelectedItem"/> properties.
        /// </summary>
        public bool PreventSelectedItemSourceUpdateOnItemsSourceChange
        {
            get { return (bool)GetValue(PreventSelectedItemSourceUpdateOnItemsSourceChangeProperty); }
            set { SetValue(PreventSelectedItemSourceUpdateOnItemsSourceChangeProperty, value); }
        }

        /// <summary>
        /// Represents the identifier for the <see cref="PreventSelectedItemSourceUpdateOnItemsSourceChange"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PreventSelectedItemSourceUpdateOnItemsSourceChangeProperty = DependencyProperty.Register(
            "PreventSelectedItemSourceUpdateOnItemsSourceChange",
            typeof(bool), 
            typeof(ComboBoxEx),
            new FrameworkPropertyMetadata(false));

        /// <inheritdoc />
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            // These stay null unless the flag is set. GetBinding also yields null for a property
            // that has no Binding, and the null checks below rely on that.
            Binding selectedItemBinding = null, selectedValueBinding = null;

            if (PreventSelectedItemSourceUpdateOnItemsSourceChange)
            {
                // The binding is taken off before the base call. Any selection reset made while
                // the items change then stays on the control and never reaches the bound source.
                selectedItemBinding = BindingOperations.GetBinding(this, Selector.SelectedItemProperty);
                BindingOperations.ClearBinding(this, Selector.SelectedItemProperty);

                selectedValueBinding = BindingOperations.GetBinding(this, Selector.SelectedValueProperty);
                BindingOperations.ClearBinding(this, Selector.SelectedValueProperty);
            }

            // The base class processes the new items while no selection binding is attached.
            base.OnItemsSourceChanged(oldValue, newValue);

            if (PreventSelectedItemSourceUpdateOnItemsSourceChange)
            {
                // Only bindings that existed are restored. The same Binding instances are
                // reapplied, so their paths, modes and converters are kept.
                if (selectedItemBinding != null)
                    BindingOperations.SetBinding(this, Selector.SelectedItemProperty, selectedItemBinding);

                if (selectedValueBinding != null)
                    BindingOperations.SetBinding(this, Selector.SelectedValueProperty, selectedValueBinding);
            }
        }
    }
}
