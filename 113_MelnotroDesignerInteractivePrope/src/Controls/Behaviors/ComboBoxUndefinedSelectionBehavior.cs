using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Melnotro.Controls.Wpf;
using DevExpress.Mvvm.UI.Interactivity;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls.Behaviors;

public class ComboBoxUndefinedSelectionBehavior : Behavior<Melnotro.Controls.Wpf.ComboBox>
{
    protected override void OnAttached()
    {
        base.OnAttached();

        AssociatedObject.SelectionChanged += OnSelectionChanged;
    }

    protected override void OnDetaching()
    {
        AssociatedObject.SelectionChanged -= OnSelectionChanged;

        base.OnDetaching();
    }

    /// <summary>
    /// Runs only while the combo shows an undefined value, so choosing an item writes it to the
    /// bound value.
    /// </summary>
    private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Valid value got selected - bail out
        if (UndefinedValueService.GetValueDefined(AssociatedObject))
        {
            return;
        }

        // If no item was de-selected this is a bizarro world where we have an undefined value that is the first item in the ItemsSource and it just so happened to be selected already
        // We should just bail-out in that case in order to prevent rebinding
        if (e.RemovedItems.Count == 0)
        {
            return;
        }

        // Push the current selection back to the source through whichever single or multi binding
        // is set on SelectedValue; the one that is absent yields null and is skipped.
        AssociatedObject.GetBindingExpression(Selector.SelectedValueProperty)?.UpdateSource();
        BindingOperations.GetMultiBindingExpression(AssociatedObject, Selector.SelectedValueProperty)?.UpdateSource();
    }
}
