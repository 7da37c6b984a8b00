// Stand-in for the host's interop interface RT_ProjectDialogs.IProjectDialogsFactory.

namespace RT_ProjectDialogs
{
    public interface IProjectDialogsFactory
    {
        IShareProjectDialog CreateShareProjectDialog();
            IServerConnectionDialog CreateServerConnectionDialog();
        IProjectExternalFilesDialog CreateProjectExternalFilesDialog();
    }
}
