/*
 * Immutable pairing of a component kind with its display name, suitable as a selectable item; both
 * values are set once in the constructor.
 */
using RT_Workspace;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.LibraryFootprint;

internal class LibFootprintComponentKindViewModel : Melnotro.Controls.Wpf.NotifyPropertyChangedBase
{
    public LibFootprintComponentKindViewModel(TComponentKind componentKind, string name)
    {
        ComponentKind = componentKind;
        Name          = name;
    }

    public TComponentKind ComponentKind { get; }
    public string Name { get; }
}
