// Stand-in for the host's interop interface SCHInterfaces.ISCHPainter.
namespace SCHInterfaces
{
    public interface ISCHPainter
    {
        void Export_ToScreen_Show(IGraphicalObject graphicalObject, Rt_Schematic.TDrawQuality drawQuality, bool allowHandles, bool allowGuideLines, bool ignoreEnableDraw);
        void GetStringWidthAndHeight(ref int width, ref int height, string text, int fontId, bool isTwipesConversionRequired = true, bool useDefaultFont = true, bool includeExtent = true);
    }
}
