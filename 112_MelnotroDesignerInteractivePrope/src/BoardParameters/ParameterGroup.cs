namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.BoardParameters;

/// <summary>
/// Category under which a board parameter is listed. Undefined is the default value 0.
/// </summary>
public enum ParameterGroup
{
    Undefined,
    System,
    VersionControl,
    Board,
    Components,
    Pcb,
    Primitives,
    Fab,
    Project,
    Custom,

    // The new workflow's names: user parameters are listed under Project
    Unknown = Undefined,
    UserDefined = Project,
}
