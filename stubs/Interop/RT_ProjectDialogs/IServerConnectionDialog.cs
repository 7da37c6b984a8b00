// Stand-in for the host's interop interface RT_ProjectDialogs.IServerConnectionDialog.

namespace RT_ProjectDialogs
{
    public interface IServerConnectionDialog
    {
        bool Run();
    }
}
