/*
 * Holds one fixed choice for a text auto-position list: a justification, its display name and the
 * owning view model. ToString returns the name, so controls that show the item as plain text
 * display that label.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.TextParameterAutoPosition;

internal class TextParameterAutoPositionItemViewModel : NotifyPropertyChangedBase
{
    public TextParameterAutoPositionItemViewModel(TextJustification textJustification, string name, TextParameterAutoPositionViewModel owner)
    {
        TextJustification = textJustification;
        Name = name;
        Owner = owner;
    }

    public TextJustification TextJustification { get; }


    public string Name { get; }


    public TextParameterAutoPositionViewModel Owner { get; }

    public override string ToString() => Name;
}
