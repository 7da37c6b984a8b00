// Stand-in for the host's interop interface RT_ClientServerInterface.IHTMLViewExternalForm.
namespace RT_ClientServerInterface
{
    public interface IHTMLViewExternalForm : IExternalForm
    {
        void NavigateTo(string argUrl);
    }
}
