// Stand-in for the host's interop interface RT_SchDataModel.IHarnessCore.
namespace RT_SchDataModel
{
    public interface IHarnessCore
    {
        RT_ClientServerInterface.IServerDocument CreateDocumentByKind(RT_ClientServerInterface.IServerModule serverModule, string kind, string fileName);
    }
}
