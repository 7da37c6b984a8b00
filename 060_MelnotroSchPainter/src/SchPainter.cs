using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter
{
    /// <summary>
    /// Draws schematic objects into its context's geometry, which the view or metafile output
    /// then renders.
    /// </summary>
    public class SchPainter : ISCHPainter
    {
        public SchPainterContext Context { get; } = new SchPainterContext();

        public SchPainter(IHotSpotArrayFactory hotSpotArrayFactory, ISch_FontManager fontManager, bool isMetafile)
        {
            Context.Init(hotSpotArrayFactory, fontManager);
            Context.Settings.IsMetaFile = isMetafile;
        }

        public void Export_ToScreen_Show(IGraphicalObject graphicalObject, TDrawQuality drawQuality, bool allowHandles, bool allowGuideLines, bool ignoreEnableDraw)
        {
            Context.DrawGroup = Context.Graphics.CreateOrFindGroup(null, SchematicConstants.DocumentMainGroup);
            DrawGraphObjectBase.Export_ToScreen_Show(Context, DrawObjectInfo.GetObjectInfo(Context, graphicalObject), allowHandles, allowGuideLines, ignoreEnableDraw);
        }

        /// <summary>
        /// Measures the text in the font with this id through the context's geometry maker.
        /// </summary>
        public void GetStringWidthAndHeight(ref int width, ref int height, string text, int fontId, bool isTwipesConversionRequired = true, bool useDefaultFont = true, bool includeExtent = true)
        {
            var size = Context.Graphics.MeasureString(text, DrawGraphObjectBase.GetFontInfo(Context, fontId), includeExtent);
            width = (int)size.X;
            height = (int)size.Y;
        }
    }
}
