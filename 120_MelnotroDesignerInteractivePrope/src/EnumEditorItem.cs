/*
 * A combo box item that carries an arbitrary Value beside its displayed content.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Views;

public class EnumEditorItem : ComboBoxItem
{
    public EnumEditorItem ()
    {
    }

    public object Value { get; set; }
}
