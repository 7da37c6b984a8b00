// Stand-in for the host's interop interface RT_SchDataModel.IObjectsFactory.
namespace RT_SchDataModel
{
    public interface IObjectsFactory
    {
    }
}
