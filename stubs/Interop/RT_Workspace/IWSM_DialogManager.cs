// Stand-in for the host's interop interface RT_Workspace.IWSM_DialogManager.
namespace RT_Workspace
{
    public interface IWSM_DialogManager
    {
        bool ShowLibraryDialog();
    }
}
