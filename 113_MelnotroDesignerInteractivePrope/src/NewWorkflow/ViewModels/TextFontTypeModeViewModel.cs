/*
 * Holds one choice in the font-type selector: a fixed TTextKind, its display label and a back
 * reference to the TextFontTypeViewModel that created it. TextFontTypeViewModel builds these items
 * and matches them to data objects by TextKind.
 */
using Melnotro.Common;
using Melnotro.Controls;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class TextFontTypeModeViewModel : NotifyPropertyChangedBase
{
    public TextFontTypeModeViewModel(TTextKind textKind, string name, TextFontTypeViewModel owner)
    {
        TextKind = textKind;
        Name = name;
        Owner = owner;
    }

    public TTextKind TextKind { get; }


    public string Name { get; }

    public TextFontTypeViewModel Owner { get; }

    /// <summary>
    /// Returning Name means a list control that falls back to ToString, with no item template,
    /// shows the label instead of the type name.
    /// </summary>
    public override string ToString()
    {
        return Name;
    }
}
