/*
 * Pairs a PolygonPourPadSurroundMode value with its display name for a selection list; ToString
 * returns the name, so a control without a template shows that text.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class PolygonPourPadSurroundModeViewModel : NotifyPropertyChangedBase
{
    public PolygonPourPadSurroundModeViewModel(PolygonPourPadSurroundMode mode, string name)
    {
        Mode = mode;
        Name = name;
    }

    public PolygonPourPadSurroundMode Mode { get; }
    public string Name { get; }

    public override string ToString()
    {
        return Name;
    }
}
