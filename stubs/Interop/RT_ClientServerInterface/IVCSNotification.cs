// Stand-in for the host's interop interface RT_ClientServerInterface.IVCSNotification: version-control status changes of files.
namespace RT_ClientServerInterface
{
    public interface IVCSNotification : INotification
    {
        /// <summary>The changed files, one a line.</summary>
        string GetFileNames();
        int GetCode();
    }
}
