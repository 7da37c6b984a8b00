/*
 * Draws a schematic sheet symbol as an outlined or filled box, optionally with a centred image.
 * Multichannel symbols get two extra offset copies behind the front box. AC and DC symbol types
 * get rounded corners and a recycle image in the middle. DoDraw picks the single- or multichannel
 * path, and both paths finish in DrawBitmaps. The image is loaded from a WMF file once and cached
 * per instance, both as a metafile and as a transparent bitmap, and reused on every later draw.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using DXP;
using SCHInterfaces;
using Rt_Schematic;
using rt_basic;
using Rt_Util;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class SheetSymbolDrawGraphObject : RectangularGroupDrawGraphObject
    {
        /// <summary>
        /// Pixel width and height used when the metafile is rasterised into the cached bitmap.
        /// </summary>
        private const int RecycleSize = 500;
        /// <summary>
        /// Cached rendering of the metafile; stays null until the first non-metafile draw of a
        /// device symbol needs it.
        /// </summary>
        private Bitmap recycleBmp;
        private Metafile recycleMeta;

        private void InitRecycleMeta()
        {
            // The file name is appended directly to the returned folder path, so that path must
            // already end with a separator.
            recycleMeta = new Metafile(GlobalVars.Client.GetClientAPI().SpecialFolder_MelnotroSystem() + "Recycle.wmf");
        }

        private void InitRecycleBmp()
        {
            recycleBmp = new Bitmap(GetRecycleMeta(), new Size(RecycleSize, RecycleSize));
            // Takes the colour of the top-left pixel as the background and makes every pixel of
            // that colour transparent, so the box fill shows around the image.
            recycleBmp.MakeTransparent(recycleBmp.GetPixel(0, 0));
        }

        /// <summary>
        /// Lazy getter: the bitmap is built on first use and then kept, so later draws skip loading
        /// and rasterising the WMF.
        /// </summary>
        private Bitmap GetRecycleBmp()
        {
            if (recycleBmp == null)
                InitRecycleBmp();
            return recycleBmp;
        }

        private Metafile GetRecycleMeta()
        {
            if (recycleMeta == null)
                InitRecycleMeta();
            return recycleMeta;
        }

        private void DrawMultiChannelSolid(ISchSheetSymbol symbol, ISchPainterContext context)
        {
            // Offset between stacked copies; copy i is shifted by i*delta right and i*delta down,
            // because Y decreases toward the bottom edge (loc.Y - ySize).
            var delta = 200000;
            var loc = symbol.GetState_Location();
            var xSize = symbol.GetState_XSize();
            var ySize = symbol.GetState_YSize();
            var areaBrush = GetBrushInfo(context, symbol.GetState_AreaColor());
            var borderPen = GetPenInfo(context, symbol.GetState_Color(), SchematicConstants.SheetSymbolLineWidth[symbol.GetState_LineWidth()]);

            // Draws back to front (i = 2, 1, 0) so that each nearer copy's fill covers the one
            // behind it and the front box, at loc, ends up on top.
            for (var i = 2; i >= 0; i--)
            {
                var x1 = loc.X + delta * i;
                var y1 = loc.Y - delta * i;

                // Only the front copy of a device symbol is rounded; the two copies behind it stay
                // square.
                if (i == 0 && IsDeviceSheetSymbol(symbol))
                {
                    FillRoundedRectangle(context, areaBrush, x1, y1, x1 + xSize, y1 - ySize, 500000, 500000);
                    DrawRoundedRectangle(context, borderPen, x1, y1, x1 + xSize, y1 - ySize, 500000, 500000);
                }
                else
                {
                    FillRectangle(context, areaBrush, x1, y1, x1 + xSize, y1 - ySize);
                    DrawRectangle(context, borderPen, x1, y1, x1 + xSize, y1 - ySize);
                }
            }
        }

        private void DrawMultiChannelNotSolid(ISchSheetSymbol symbol, ISchPainterContext context)
        {
            var loc = symbol.GetState_Location();
            var xSize = symbol.GetState_XSize();
            var ySize = symbol.GetState_YSize();
            var borderPen = GetPenInfo(context, symbol.GetState_Color(), SchematicConstants.SheetSymbolLineWidth[symbol.GetState_LineWidth()]);

            if (IsDeviceSheetSymbol(symbol))
                DrawRoundedRectangle(context, borderPen, loc.X, loc.Y, loc.X + xSize, loc.Y - ySize, 500000, 500000);
            else
                DrawRectangle(context, borderPen, loc.X, loc.Y, loc.X + xSize, loc.Y - ySize);

            // With no fill to hide them, the back copies cannot be drawn whole, so only their
            // visible right and bottom edges are traced as a four-line path. For i = 1 the path
            // starts at the front box's right edge, 200000 below its top, runs 200000 right, down
            // to 200000 below the bottom edge, left to loc.X + 200000, then up to the front box's
            // bottom edge.
            for (var i = 1; i <= 2; i++)
            {
                var p1 = new Point(loc.X + xSize + (i - 1) * 200000, loc.Y - i * 200000);
                var p2 = new Point(loc.X + xSize + i * 200000, p1.Y);
                var p3 = new Point(p2.X, loc.Y - ySize - i * 200000);
                var p4 = new Point(loc.X + i * 200000, p3.Y);
                var p5 = new Point(p4.X, loc.Y - ySize - ((i - 1) * 200000));

                DrawLine(context, borderPen, p1.X, p1.Y, p2.X, p2.Y);
                DrawLine(context, borderPen, p2.X, p2.Y, p3.X, p3.Y);
                DrawLine(context, borderPen, p3.X, p3.Y, p4.X, p4.Y);
                DrawLine(context, borderPen, p4.X, p4.Y, p5.X, p5.Y);
            }
        }

        private void DrawSheetImage(ISchPainterContext context, DrawObjectInfo graphicalObject, Image image, int x1, int y1, int x2, int y2)
        {
            var blendLevel = GetBlendLevelForObject(graphicalObject, context);
            // A blend level of -1 means no blending; in that case a compilation-masked object is
            // drawn grey.
            var isCompiledMasked = blendLevel == -1 && graphicalObject.CompilationMasked;
            // An object that can't be edited in the current view is dimmed by the physical-view
            // level, unless the whole document is already dimmed or masked.
            if (!graphicalObject.IsEditableInCurrentView(context) && !context.DrawProperties.DocumentIsDimmed && !context.DrawProperties.DocumentIsMasked)
            {
                blendLevel = context.DrawProperties.PhysicalViewDimLevel;
                isCompiledMasked = blendLevel > 0;
            }

            var drawImage = image;
            var isGrayScale = false;
            isCompiledMasked = isCompiledMasked || context.Settings.PaintColorMode == TPaintColorMode.Monochrome;
            if (isCompiledMasked)
            {
                drawImage = GetGrayScale(image);
                isGrayScale = true;
            }

            // Opacity comes from the blend level; for example, a level of 40 gives (100 - 40) /
            // 100 = 0.6. Negative levels are capped at 1.
            float fraction = 1f;
            if (blendLevel != -1)
                fraction = Math.Min(1f, (100f - blendLevel) / 100f);

            context.DrawGroup.DrawImage(drawImage, x1, y1, x2, y2, fraction, isGrayScale);
        }

        private void DrawBitmaps(DrawObjectInfo drawObject, ISchSheetSymbol symbol, ISchPainterContext context)
        {
            // Placeholder mode draws no images at all, only the box outlines.
            if (context.Settings.PaintColorMode == TPaintColorMode.Placeholder)
                return;

            if (IsDeviceSheetSymbol(symbol))
            {
                var loc = symbol.GetState_Location();
                var xSize = symbol.GetState_XSize();
                var ySize = symbol.GetState_YSize();
                // Margin is twice the larger of 100000 and the line width. For example, with xSize
                // 4000000, ySize 3000000 and line width 50000: margin 200000, square side
                // min(3600000, 2600000) = 2600000, placed at loc.X + 700000, loc.Y - 200000.
                var device = Math.Max(100000, SchematicConstants.SheetSymbolLineWidth[symbol.GetState_LineWidth()])*2;
                var imageSize = Math.Min(xSize - 2*device, ySize - 2*device);
                var location = new Point(loc.X + xSize/2 - imageSize/2, loc.Y - ySize/2 + imageSize/2);

                Image image;
                // Metafile output keeps the vector image; other output uses the cached bitmap.
                if (context.Settings.IsMetaFile)
                    image = GetRecycleMeta();
                else
                    image = GetRecycleBmp();

                DrawSheetImage(context, drawObject, image, location.X, location.Y, location.X + imageSize, location.Y - imageSize);
            }
        }

        private void DrawMultiChannel(DrawObjectInfo drawObject, ISchSheetSymbol symbol, ISchPainterContext context)
        {
            if (symbol.GetState_IsSolid())
                DrawMultiChannelSolid(symbol, context);
            else
                DrawMultiChannelNotSolid(symbol, context);

            DrawBitmaps(drawObject, symbol, context);
        }

        /// <summary>
        /// Only the DC and AC symbol types count as device symbols. They decide both the rounded
        /// outline and whether an image is drawn.
        /// </summary>
        private bool IsDeviceSheetSymbol(ISchSheetSymbol symbol)
        {
            var symbolType = symbol.GetState_SymbolType();
            return symbolType == TSheetSymbolType.ESheetDC || symbolType == TSheetSymbolType.ESheetAC;
        }

        private void DrawSingleChannel(DrawObjectInfo drawObject, ISchSheetSymbol symbol, ISchPainterContext context)
        {
            var loc = symbol.GetState_Location();
            var xSize = symbol.GetState_XSize();
            var ySize = symbol.GetState_YSize();
            var isDevice = IsDeviceSheetSymbol(symbol);

            if (symbol.GetState_IsSolid())
            {
                var areaBrush = GetBrushInfo(context, symbol.GetState_AreaColor());
                var borderPen = GetPenInfo(context, symbol.GetState_Color(), SchematicConstants.SheetSymbolLineWidth[symbol.GetState_LineWidth()]);

                if (isDevice)
                {
                    FillRoundedRectangle(context, areaBrush, loc.X, loc.Y, loc.X + xSize, loc.Y - ySize, 500000, 500000);
                    DrawRoundedRectangle(context, borderPen, loc.X, loc.Y, loc.X + xSize, loc.Y - ySize, 500000, 500000);
                }
                else
                {
                    FillRectangle(context, areaBrush, loc.X, loc.Y, loc.X + xSize, loc.Y - ySize);
                    DrawRectangle(context, borderPen, loc.X, loc.Y, loc.X + xSize, loc.Y - ySize);
                }
            }
            else
            {
                var borderPen = GetPenInfo(context, symbol.GetState_Color(), SchematicConstants.SheetSymbolLineWidth[symbol.GetState_LineWidth()]);

                if (isDevice)
                    DrawRoundedRectangle(context, borderPen, loc.X, loc.Y, loc.X + xSize, loc.Y - ySize, 500000, 500000);
                else
                    DrawRectangle(context, borderPen, loc.X, loc.Y, loc.X + xSize, loc.Y - ySize);
            }

            DrawBitmaps(drawObject, symbol, context);
        }

        public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            // Objects that are not sheet symbols are ignored silently.
            var symbol = graphicalObject.DrawObj as ISchSheetSymbol;
            if (symbol == null)
                return;

            if (symbol.IsMultichannel())
                DrawMultiChannel(graphicalObject, symbol, context);
            else
                DrawSingleChannel(graphicalObject, symbol, context);
        }
    }
}
