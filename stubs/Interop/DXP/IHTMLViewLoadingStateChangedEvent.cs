// Stand-in for the host's interop interface DXP.IHTMLViewLoadingStateChangedEvent.
namespace DXP
{
    public interface IHTMLViewLoadingStateChangedEvent
    {
        void Invoke(bool argLoadingState);
    }
}
