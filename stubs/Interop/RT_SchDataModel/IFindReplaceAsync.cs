// Stand-in for the host's interop interface RT_SchDataModel.IFindReplaceAsync.
namespace RT_SchDataModel
{
    public interface IFindReplaceAsync
    {
    }
}
