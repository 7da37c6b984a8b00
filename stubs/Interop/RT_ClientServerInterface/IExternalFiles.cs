// Stand-in for the host's interop interface RT_ClientServerInterface.IExternalFiles.
namespace RT_ClientServerInterface
{
    public interface IExternalFiles
    {
        int Count();
    }
}
