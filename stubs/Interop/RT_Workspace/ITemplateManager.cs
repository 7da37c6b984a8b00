// Stand-in for the host's interop interface RT_Workspace.ITemplateManager: the workspace's list of document templates.
namespace RT_Workspace
{
    public interface ITemplateManager
    {
        ITemplateInfoList GetTemplateList(TTemplateSource source, TTemplateKind kind, bool forceRefresh);
    }
}
