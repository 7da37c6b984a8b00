// Stand-in for the host's interop interface RT_Workspace.IProjectClassGenerationOptions.
namespace RT_Workspace
{
    public interface IProjectClassGenerationOptions
    {
        bool GetCompClassManualEnabled();
        bool GetCompClassManualRoomEnabled();
        bool GetNetClassAutoBusEnabled();
        bool GetNetClassAutoCompEnabled();
        bool GetNetClassAutoNamedHarnessEnabled();
        bool GetNetClassManualEnabled();
        bool GetNetClassSeparateForBusSections();
    }
}
