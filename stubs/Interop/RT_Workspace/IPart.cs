// Stand-in for the host's interop interface RT_Workspace.IPart.
namespace RT_Workspace
{
    public interface IPart : IDMObject, IPartProperties
    {
        string DM_UniqueId();
        string DM_FullPhysicalDesignator();
        string DM_Comment();
        string DM_Description();
        string DM_Footprint();
        IComponentImplementation DM_CurrentImplementation(string modelType);
        int DM_PinCount();
        INetItem DM_Pins(int index);
        int DM_PartID();
        string DM_SourceLibraryName();
        string DM_LibraryReference();
        string DM_PhysicalDesignator();
        string DM_UniqueIdName();
        string DM_FullLogicalDesignator();
    }
}
