// Stand-in for the host's interop enum SCHInterfaces.TDrawQuality.
namespace SCHInterfaces
{
    public enum TDrawQuality
    {
        eDefaultDraw,
        cDQHigh
    }
}
