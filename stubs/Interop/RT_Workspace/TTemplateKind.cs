// Stand-in for the host's interop enum RT_Workspace.TTemplateKind.
namespace RT_Workspace
{
    public enum TTemplateKind
    {
        TD_Project,
        TD_Schematic,
        TD_OutputJob,
        TD_BOM,
        TD_DraftsmanSheet,
        TD_DraftsmanDocument,
        TD_LayerStack,
        TD_Footprint,
        TK_Schematic
    }
}
