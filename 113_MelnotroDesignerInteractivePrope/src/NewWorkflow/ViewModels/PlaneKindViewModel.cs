namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

/// <summary>
/// One entry of the 3D alignment grid's plane-kind list: the host's plane kind and its label.
/// </summary>
internal class PlaneKindViewModel
{
    public PlaneKindViewModel(RT_PCB.TPlaneKind planeKind, string name)
    {
        PlaneKind = planeKind;
        Name = name;
    }

    public RT_PCB.TPlaneKind PlaneKind { get; }

    public string Name { get; }

    public override string ToString() => Name;
}
