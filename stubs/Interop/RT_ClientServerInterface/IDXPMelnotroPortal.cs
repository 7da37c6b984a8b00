// Stand-in for the host's interop interface RT_ClientServerInterface.IDXPMelnotroPortal.
namespace RT_ClientServerInterface
{
    public interface IDXPMelnotroPortal
    {
        string PortalSessionHandle();
        bool LoggedIn();
        void Login(bool argSilent, string argCaption, TLoginOptionSet argOptions);
        string UserName();
        string GetPRT_GlobalServiceUrl(string argName);
    }
}
