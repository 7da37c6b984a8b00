// Stand-in for the host's interop interface RT_SchDataModel.ISchDataModel.
namespace RT_SchDataModel
{
    public interface ISchDataModel
    {
    }
}
