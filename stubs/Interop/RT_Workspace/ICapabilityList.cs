// Stand-in for the host's interop interface RT_Workspace.ICapabilityList: the capabilities a document needs.
namespace RT_Workspace
{
    public interface ICapabilityList
    {
        void AddFromString(string capability);
    }
}
