// Stand-in for the host's interop event RT_ClientServerInterface.HTMLViewLocationChangeEvent: the page a browser form shows changed.
namespace RT_ClientServerInterface
{
    public delegate void HTMLViewLocationChangeEvent(string argNewLocation);
}
