// Stand-in for the host's interop interface RT_ClientServerInterface.IOptionPageActions.
namespace RT_ClientServerInterface
{
    public interface IOptionPageActions
    {
    }
}
