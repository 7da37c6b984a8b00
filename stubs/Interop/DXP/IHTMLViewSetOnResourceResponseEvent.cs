// Stand-in for the host's interop interface DXP.IHTMLViewSetOnResourceResponseEvent.
namespace DXP
{
    public interface IHTMLViewSetOnResourceResponseEvent
    {
        void Invoke(int argResponseCode);
    }
}
