// Stand-in for the host's interop interface RT_ClientServerInterface.IOptionsPageFactory.
namespace RT_ClientServerInterface
{
    public interface IOptionsPageFactory
    {
        IOptionsPage CreateOptionsPage(string serverName, string optionsPageName, IOptionPageActions optionPageActions);
    }
}
