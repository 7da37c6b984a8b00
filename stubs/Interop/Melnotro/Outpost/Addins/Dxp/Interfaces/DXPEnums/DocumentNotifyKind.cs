// Stand-in for the host's interop enum Melnotro.Outpost.Addins.Dxp.Interfaces.DXPEnums.DocumentNotifyKind.
namespace Melnotro.Outpost.Addins.Dxp.Interfaces.DXPEnums
{
    public enum DocumentNotifyKind
    {
        DOCNOTIFY_DOCUMENT_SELECTION_CHANGED,
        DOCNOTIFY_POST_CLOSEDOCUMENT,
        EDP_PROJECT_STRUCTURE_CHANGED
    }
}
