// Stand-in for the host's interop interface SCHInterfaces.ISCHPainter.
namespace SCHInterfaces
{
    public interface ISCHPainter
    {
        void Export_ToScreen_Show(IGraphicalObject graphicalObject, Rt_Schematic.TDrawQuality drawQuality, bool allowHandles, bool allowGuideLines, bool ignoreEnableDraw);
        void GetStringWidthAndHeight(ref int width, ref int height, string text, int fontId, bool isTwipesConversionRequired = true, bool useDefaultFont = true, bool includeExtent = true);
        void Export_ToSvg(IGraphicalObject graphicalObject, string fileName);
        void SetState_DisplayErrors(bool value);
        void SetState_DrawComments(bool value);
        void SetState_DrawWorkspace(bool value);
        void SetState_HorizontalSysFontId(int fontId);
        void SetState_VerticalSysFontId(int fontId);
        void SetVirtualRectOnRect(rt_basic.TRect rect, int x1, int y1, int x2, int y2);
    }
}
