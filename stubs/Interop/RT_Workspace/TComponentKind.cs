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
        eComponentKind_Mechanical,
        eComponentKind_Component,
        eComponentKind_NetTie_BOM,
        eComponentKind_NetTie_NoBOM,
        eComponentKind_Standard_Jumper,
        eComponentKind_NetTieBOM,
        eComponentKind_NetTieNoBOM,
        eComponentKind_StandardNoBOM,
        Standard = eComponentKind_Standard,
        Standard_NoBOM = eComponentKind_Standard_NoBOM,
        eKindStandard = eComponentKind_Standard,
        eKindStandardNoBOM = eComponentKind_Standard_NoBOM,
        eKindMechanical = eComponentKind_Mechanical,
        eKindGraphic = eComponentKind_Graphical,
        eKindNetTie = eComponentKind_NetTie_BOM,
        eKindNetTieNoBOM = eComponentKind_NetTie_NoBOM,
        eKindJumper = eComponentKind_Jumper
    }
}
