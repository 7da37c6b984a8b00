// Stand-in for the host's interop interface RT_ClientServerInterface.IOptionsPage.
namespace RT_ClientServerInterface
{
    public interface IOptionsPage
    {
    }
}
