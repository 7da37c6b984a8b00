/*
 * Keeps a check box and a property value in step both ways: toggling the box writes IsChecked into
 * ContentBinder.Value, while Reload pushes a property value into the box with setterSuspended
 * raised, so the Checked or Unchecked events it triggers are not written back.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.Controls.Wpf;
using CheckBox = Melnotro.Controls.Wpf.CheckBox;

namespace Melnotro.Designer.InteractiveProperties.Views;

public class CheckBoxEditorBinder : BinderBase
{
    private readonly CheckBox       checkBoxControl;
    /// <summary>
    /// True only while Reload is setting IsChecked, so that the two handlers skip writing back.
    /// </summary>
    private          bool           setterSuspended;

    public CheckBoxEditorBinder ( CheckBox checkBoxControl )
    {
        this.checkBoxControl = checkBoxControl;
        this.checkBoxControl.Checked   += this.CheckedHandler;
        this.checkBoxControl.Unchecked += this.UncheckedHandler;
    }

    private void CheckedHandler ( object sender, RoutedEventArgs e )
    {
        if ( !this.setterSuspended )
        {
            this.ContentBinder.Value = this.checkBoxControl.IsChecked;
        }
    }

    private void UncheckedHandler ( object sender, RoutedEventArgs e )
    {
        if ( !this.setterSuspended )
        {
            this.ContentBinder.Value = this.checkBoxControl.IsChecked;
        }
    }

    public override void SetCaption ( object value )
    {
        this.checkBoxControl.Content = value;
    }

    public override void Reload ( object propertyValue )
    {
        this.setterSuspended = true;

        try
        {
            if ( propertyValue != null )
            {
                // Only a value equal to boolean true checks the box; false or any other non-null
                // value, such as a string, unchecks it.
                this.checkBoxControl.IsChecked = propertyValue.Equals(true);
            }
            else
            {
                this.checkBoxControl.IsChecked = null;
            }
        }
        finally
        {
            // Resetting in finally keeps later user toggles flowing even if setting IsChecked
            // throws.
            this.setterSuspended = false;
        }
    }

    public override bool DisplaysCaption () { return true; }
}
