// Stand-in for the host's interop interface RT_ClientServerInterface.IOptionsWriter.
namespace RT_ClientServerInterface
{
    public interface IOptionsWriter
    {
    }
}
