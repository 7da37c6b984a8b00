// Stand-in for the host's interop interface RT_Workspace.IDocumentClassGenerationOptions.
namespace RT_Workspace
{
    public interface IDocumentClassGenerationOptions
    {
        bool GetCompClassAutoEnabled();
        bool GetCompClassAutoRoomEnabled();
        TDocAutoNetClassScope GetNetClassAutoScope();
        bool GetGenerateClassCluster();
    }
}
