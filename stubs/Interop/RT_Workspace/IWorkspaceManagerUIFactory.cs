// Stand-in for the host's interop interface RT_Workspace.IWorkspaceManagerUIFactory.
namespace RT_Workspace
{
    public interface IWorkspaceManagerUIFactory
    {
        IEditComponentVariantDialog CreateEditComponentVariantDialog();
    }
}
