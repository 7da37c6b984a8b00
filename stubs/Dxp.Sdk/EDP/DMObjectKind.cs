// Stand-in for the host SDK's EDP.DMObjectKind: the kinds a workspace object's DM_ObjectKind gives, by the names plug-ins use.
using RT_Workspace;

namespace EDP
{
    public static class DMObjectKind
    {
        public const TWorkspaceObjectId eHarnessDiagramDocument = TWorkspaceObjectId.eHarnessDiagramDocument;
    }
}
