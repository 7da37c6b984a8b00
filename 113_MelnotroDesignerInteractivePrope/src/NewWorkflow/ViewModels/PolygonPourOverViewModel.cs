/*
 * Pairs a TPolygonPourOver value with its display name for a selection list; ToString returns the
 * name, so an untemplated control shows it.
 */
using Melnotro.Controls.Wpf;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class PolygonPourOverViewModel : NotifyPropertyChangedBase
{
    public PolygonPourOverViewModel(TPolygonPourOver pourOver, string name)
    {
        PourOver = pourOver;
        Name = name;
    }

    public TPolygonPourOver PourOver { get; }
    public string Name { get; }

    public override string ToString()
    {
        return Name;
    }
}
