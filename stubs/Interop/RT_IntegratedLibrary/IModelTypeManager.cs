// Stand-in for the host's interop interface RT_IntegratedLibrary.IModelTypeManager.
namespace RT_IntegratedLibrary
{
    public interface IModelTypeManager
    {
        int ModelTypeCount();
        IModelType ModelTypeAt(int index);
    }
}
