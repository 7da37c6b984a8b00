// Stand-in for the host's interop enum DXP.ViewNotifyKind.
namespace DXP
{
    public enum ViewNotifyKind
    {
        VIEWNOTIFY_VALIDITY_CHANGED
    }
}
