// Stand-in for the host's interop interface RT_ClientServerInterface.IOptionsReader.
namespace RT_ClientServerInterface
{
    public interface IOptionsReader
    {
    }
}
