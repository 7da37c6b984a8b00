// Stand-in for the host's interop interface RT_SchDataModel.IChangesWatcher.
namespace RT_SchDataModel
{
    public interface IChangesWatcher
    {
    }
}
