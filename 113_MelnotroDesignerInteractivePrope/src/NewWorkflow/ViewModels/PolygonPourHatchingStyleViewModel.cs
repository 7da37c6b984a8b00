/*
 * Pairs a PolygonPourHatchingStyle value with its display name so a list can offer hatching
 * styles; ToString returns the name, so a control without a template shows that text.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class PolygonPourHatchingStyleViewModel : NotifyPropertyChangedBase
{
    public PolygonPourHatchingStyleViewModel(PolygonPourHatchingStyle hatchingStyle, string name)
    {
        HatchingStyle = hatchingStyle;
        Name = name;
    }

    public PolygonPourHatchingStyle HatchingStyle { get; }
    public string Name { get; }

    public override string ToString()
    {
        return Name;
    }
}
