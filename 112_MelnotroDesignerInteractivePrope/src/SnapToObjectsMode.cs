namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

/// <summary>
/// Which layers are searched for objects to snap to.
/// </summary>
public enum SnapToObjectsMode
{
    Disable,

    AllLayers,

    CurrentLayer,

    SnapOff = Disable // The new workflow's name
}
