// Stand-in for the host's interop interface RT_ProjectDialogs.IShareProjectDialog.

namespace RT_ProjectDialogs
{
    public interface IShareProjectDialog
    {
        bool RunForUsers(RT_ClientServerInterface.IDXPProject project, RT_CommonInterfaces.IStrings users);
    }
}
