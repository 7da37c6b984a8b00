// Stand-in for the host's interop enum RT_PCB.TDrawModeEx.
namespace RT_PCB
{
    public enum TDrawModeEx
    {
        eDraw_Final,
        eDraw_Draft,
        eDraw_Hidden,
        eDraw_Multiple
    }
}
