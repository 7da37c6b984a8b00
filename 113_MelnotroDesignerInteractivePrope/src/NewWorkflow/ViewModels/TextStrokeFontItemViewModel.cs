/*
 * Immutable entry in the stroke-font style list, pairing a StrokeFontStyle with its display label
 * and the owning font-type view model. TextStrokeTypeViewModel creates one per style and matches
 * entries by Style.
 */
using Melnotro.Controls;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class TextStrokeFontItemViewModel : NotifyPropertyChangedBase
{
    public TextStrokeFontItemViewModel(StrokeFontStyle style, string name, TextFontTypeViewModel owner)
    {
        Style = style;
        Name = name;
        Owner = owner;
    }

    public StrokeFontStyle Style { get; }

    public string Name { get; }

    public TextFontTypeViewModel Owner { get; }
}
