// Stand-in for the host's interop interface SCHInterfaces.ISCHPainter.
namespace SCHInterfaces
{
    public interface ISCHPainter
    {
        void Export_ToScreen_Show(IGraphicalObject graphicalObject, TDrawQuality drawQuality, bool allowHandles, bool allowGuideLines, bool ignoreEnableDraw);
    }
}
