// Stand-in for the host's interop interface RT_SchDataModel.ISchDataModelFactory.
namespace RT_SchDataModel
{
    public interface ISchDataModelFactory
    {
    }
}
