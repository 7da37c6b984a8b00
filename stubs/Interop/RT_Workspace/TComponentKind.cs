// Stand-in for the host's interop enum RT_Workspace.TComponentKind.
namespace RT_Workspace
{
    public enum TComponentKind
    {
        eComponentKind_Standard,
        eComponentKind_Standard_NoBOM,
        SchComponent,
        eGraphical_Component,
        eComponentKind_Jumper,
        eComponentKind_Graphical = eGraphical_Component,
        eComponentKind_Mechanical
    }
}
