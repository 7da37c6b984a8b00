// Stand-in for the host's interop constants RT_Workspace.RT_ObjectKind: object kinds as DM_ObjectKind reports them.
namespace RT_Workspace
{
    public static class RT_ObjectKind
    {
        /// <summary>An integrated library project.</summary>
        public const TWorkspaceObjectId INTEGRATEDLIBRARY_OBJECT = TWorkspaceObjectId.eProject_Integrated;

        /// <summary>A system design project, which owns the projects of its boards and harnesses.</summary>
        public const TWorkspaceObjectId SYSTEMDESIGN_OBJECT = TWorkspaceObjectId.eProject_SystemDesign;
    }
}
