// Stand-in for the host's interop interface RT_Workspace.IDataModel.
namespace RT_Workspace
{
    public interface IDataModel : Rt_UnifiedDataModel.IUnifiedDataModel
    {
    }
}
