// Stand-in for the host's interop interface RT_ClientServerInterface.IDXPMelnotroPortalUIFactory.
namespace RT_ClientServerInterface
{
    public interface IDXPMelnotroPortalUIFactory
    {
        bool ShowPortalSigninDialog(ref string argSessionId);
        string SavedLogin();
    }
}
