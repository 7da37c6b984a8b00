// Stand-in for the host's interop interface RT_Workspace.IComponent.
namespace RT_Workspace
{
    public interface IComponent : IPart
    {
        int DM_SubPartCount();
        IPart DM_SubParts(int index);
        int DM_PinCount();
        INetItem DM_Pins(int index);
        string DM_Comment();
        string DM_DatabaseTableName();
        string DM_Description();
        void DM_DoCrossProbe();
        string DM_Footprint();
        bool DM_IsInferredObject();
        string DM_LogicalDesignator();
        IDocument DM_LogicalOwnerDocument();
        string DM_PhysicalDesignator();
        string DM_PhysicalPath();
        string DM_SourceLibraryName();
        string DM_UniqueId();
        string DM_UniqueIdPath();
        int DM_ParameterCount();
        IParameter DM_Parameters(int index);
        int DM_ImplementationCount();
        IComponentImplementation DM_Implementations(int index);
        TComponentKind DM_ComponentKind();
        string DM_ConfiguratorName();
    }
}
