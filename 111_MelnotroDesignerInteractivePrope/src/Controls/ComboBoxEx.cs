using System.Collections;
using System.Windows;

using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views.Controls
{
    /// <summary>
    /// In the rare case that the source of ItemsSource is also the source of the SelectedValue or SelectedItem you must ensure update order.
    /// E.g: <c>ContainingObject.AllStuff = <StuffHelper>ClassFullOfStuff.GetAllStuff();</c> where <c>AllStuff</c> is both the source
    /// for ItemsSource and SelectedValue or SelectedItem. This provides an option (<see cref="PreventSelectedItemSourceUpdateOnItemsSourceChange"/>) to prevent such behavior.
    /// Disclaimer: Use with care, your source data might not be updated correctly after the reason for a binding loop wants to be fixed.
    /// </summary>
    public class ComboBoxEx : Melnotro.Controls.Wpf.ComboBox
    {
        /// <summary>
        /// Off by default, so ordinary ItemsSource changes run the base behaviour untouched.
        /// </summary>
        public static readonly DependencyProperty PreventSelectedItemSourceUpdateOnItemsSourceChangeProperty
            = DependencyProperty.Register("PreventSelectedItemSourceUpdateOnItemsSourceChange", typeof(bool), typeof(ComboBoxEx),
            new FrameworkPropertyMetadata(false));

        public bool PreventSelectedItemSourceUpdateOnItemsSourceChange
        {
            get => (bool)GetValue(PreventSelectedItemSourceUpdateOnItemsSourceChangeProperty);
            set => SetValue(PreventSelectedItemSourceUpdateOnItemsSourceChangeProperty, value);
        }

        /// <summary>
        /// Changing ItemsSource can change the selection. Detaching the bindings during the base
        /// call stops that change from being written back to the bound source. Reattaching them
        /// afterwards makes the control read the selection from the source again.
        /// </summary>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            System.Windows.Data.Binding selectedItemBinding = null;
            System.Windows.Data.Binding selectedValueBinding = null;

            if (PreventSelectedItemSourceUpdateOnItemsSourceChange)
            {
                // save and clear
                selectedItemBinding = System.Windows.Data.BindingOperations.GetBinding(this, SelectedItemProperty);
                System.Windows.Data.BindingOperations.ClearBinding(this, SelectedItemProperty);
                selectedValueBinding = System.Windows.Data.BindingOperations.GetBinding(this, SelectedValueProperty);
                System.Windows.Data.BindingOperations.ClearBinding(this, SelectedValueProperty);
            }

            // This must run between detaching and reattaching; reattaching first would let the
            // base call write through the bindings.
            base.OnItemsSourceChanged(oldValue, newValue);

            if (PreventSelectedItemSourceUpdateOnItemsSourceChange)
            {
                // reset if present
                if (selectedItemBinding != null)
                {
                    System.Windows.Data.BindingOperations.SetBinding(this, SelectedItemProperty, selectedItemBinding);
                }
                // Each binding is restored only if one was present. A property without a binding
                // keeps whatever value the base call left.
                if (selectedValueBinding != null)
                {
                    System.Windows.Data.BindingOperations.SetBinding(this, SelectedValueProperty, selectedValueBinding);
                }
            }
        }
    }
}
