// Stand-in for the host's interop interface RT_ClientServerInterface.ICookieSetter: sets a cookie in a browser form.
namespace RT_ClientServerInterface
{
    public interface ICookieSetter
    {
        void SetCookie(string argUrl, string argName, string argValue, bool argSecure, bool argHttpOnly, bool argHasExpires, long argExpires);
    }
}
