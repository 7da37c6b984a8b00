// Stand-in for the host's interop interface RT_ProjectDialogs.IProjectExternalFilesDialog.
namespace RT_ProjectDialogs
{
    public interface IProjectExternalFilesDialog
    {
        bool Run(RT_ClientServerInterface.IExternalFiles externalFiles, bool showCancelButton);
    }
}
