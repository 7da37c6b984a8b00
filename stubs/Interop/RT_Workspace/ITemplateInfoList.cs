// Stand-in for the host's interop interface RT_Workspace.ITemplateInfoList.
namespace RT_Workspace
{
    public interface ITemplateInfoList
    {
        System.Collections.Generic.IEnumerable<ITemplateInfo> GetEnumerable();
    }
}
