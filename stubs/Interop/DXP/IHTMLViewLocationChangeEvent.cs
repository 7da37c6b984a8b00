// Stand-in for the host's interop interface DXP.IHTMLViewLocationChangeEvent.
namespace DXP
{
    public interface IHTMLViewLocationChangeEvent
    {
        void Invoke(string argNewLocation);
    }
}
