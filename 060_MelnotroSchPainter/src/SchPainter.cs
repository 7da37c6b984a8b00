using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.GeometryMaker;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;
using SharpDX.Mathematics.Interop;

namespace Melnotro.Sch.Painter
{
    /// <summary>
    /// Draws schematic objects into its context's geometry, which the view or metafile output
    /// then renders.
    /// </summary>
    public class SchPainter : ISCHPainter
    {
        public SchPainterContext Context { get; } = new SchPainterContext();

        /// <summary>
        /// The kinds drawn one by one after a document: all but those the document's own drawing
        /// takes (the spatial kinds, the border, comments and the template, which it draws only when shown).
        /// </summary>
        private static readonly TObjectSet PlacedObjects = new TObjectSet(Enum.GetValues(typeof(TObjectId)).Cast<TObjectId>()
            .Except(SchematicConstants.SpatialObjects.Concat(new[] { TObjectId.eBorder, TObjectId.eComment, TObjectId.eThread, TObjectId.eTemplate })));

        public SchPainter(IHotSpotArrayFactory hotSpotArrayFactory, ISch_FontManager fontManager, bool isMetafile)
        {
            Context.Init(hotSpotArrayFactory, fontManager);
            Context.Settings.IsMetaFile = isMetafile;
        }

        /// <summary>
        /// The drawers read the document the object lies on (a document is its own) from the draw
        /// properties.
        /// </summary>
        public void Export_ToScreen_Show(IGraphicalObject graphicalObject, TDrawQuality drawQuality, bool allowHandles, bool allowGuideLines, bool ignoreEnableDraw)
        {
            Context.DrawGroup = Context.Graphics.CreateOrFindGroup(null, SchematicConstants.DocumentMainGroup);
            Context.DrawProperties.OwnerDocument = graphicalObject as ISchDocument ?? graphicalObject.GetOwnerDocumentExt();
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

        public void SetState_DisplayErrors(bool value) => Context.Settings.DisplayErrors = value;

        public void SetState_DrawComments(bool value) => Context.Settings.DrawComments = value;

        public void SetState_DrawWorkspace(bool value) => Context.Settings.DrawWorkspace = value;

        public void SetState_HorizontalSysFontId(int fontId) => Context.Settings.HorizontalSysFontId = fontId;

        public void SetState_VerticalSysFontId(int fontId) => Context.Settings.VerticalSysFontId = fontId;

        /// <summary>
        /// Shows the world area (x1, y1)-(x2, y2), corners in either order, at the zoom that fits it
        /// into rect.
        /// </summary>
        public void SetVirtualRectOnRect(TRect rect, int x1, int y1, int x2, int y2)
        {
            Context.Settings.ZoomFactor = Math.Min(Math.Abs(rect.Right - rect.Left) / (double)Math.Abs(x2 - x1), Math.Abs(rect.Bottom - rect.Top) / (double)Math.Abs(y2 - y1));
            Context.Settings.VirtualRect = new TMyRect { Left = Math.Min(x1, x2), Top = Math.Max(y1, y2), Right = Math.Max(x1, x2), Bottom = Math.Min(y1, y2) };
            Context.Graphics.WorldTransform = Context.Settings.DrawTransform;
        }

        /// <summary>
        /// Draws the object over the virtual rectangle and writes it as an SVG file. The drawing is
        /// rendered through GDI and embedded as one PNG image: no vector SVG back-end is in the tree.
        /// A document draws only the kinds SchematicConstants.SpatialObjects names, with its border,
        /// comments and template; as the host does, each other object placed on it (of a
        /// component, its current part's) is drawn one by one after it.
        /// </summary>
        public void Export_ToSvg(IGraphicalObject graphicalObject, string fileName)
        {
            Export_ToScreen_Show(graphicalObject, TDrawQuality.eDefaultDraw, false, false, false);
            DrawGraphObjectBase.IterateContainer(graphicalObject as ISch_BasicContainer,
                x => DrawGraphObjectBase.Export_ToScreen_Show(Context, DrawObjectInfo.GetObjectInfo(Context, x as IGraphicalObject), false, false),
                PlacedObjects, TIterationDepth.eProcessAllLevels, true);
            var area = Context.Settings.VirtualRect;
            int width = Math.Max(1, (int)Math.Round((area.Right - area.Left) * Context.Settings.ZoomFactor));
            int height = Math.Max(1, (int)Math.Round((area.Top - area.Bottom) * Context.Settings.ZoomFactor));
            using (var bitmap = new Bitmap(width, height))
            using (var png = new MemoryStream())
            {
                using (var image = Graphics.FromImage(bitmap))
                {
                    image.Clear(Context.Settings.SurfaceColor);
                    var dc = image.GetHdc();
                    using (var graphics = new GdiGraphics(dc))
                        Context.Graphics.Draw(graphics, new RawRectangleF(0, 0, width, height), 1);
                    image.ReleaseHdc(dc);
                }
                bitmap.Save(png, ImageFormat.Png);
                File.WriteAllText(fileName, string.Format("<svg xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" width=\"{0}\" height=\"{1}\"><image width=\"{0}\" height=\"{1}\" xlink:href=\"data:image/png;base64,{2}\"/></svg>", width, height, Convert.ToBase64String(png.ToArray())));
            }
        }
    }
}
