// Stand-in for the host's interop interface SCHInterfaces.IPainterLogger.
namespace SCHInterfaces
{
    public interface IPainterLogger
    {
        void BeginPaint();
        void EndPaint();
    }
}
