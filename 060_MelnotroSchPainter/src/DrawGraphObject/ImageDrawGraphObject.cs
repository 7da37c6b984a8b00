/*
 * Draws a schematic image object. It first tries to emit the bitmap as a geometry item spanning
 * the image's location and corner. Only when the image reports no usable original size does it
 * draw a text frame with the image's error text instead. Whichever path ran, a solid image then
 * gets a border rectangle stroked in the image's color.
 */
using System;
using System.Drawing;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using rt_basic;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class ImageDrawGraphObject : RectangleDrawGraphObject
    {
        /// <summary>
        /// Returns false without drawing when either original dimension is zero or negative, which
        /// is how DoDraw knows to fall back to the error text; otherwise it hands one geometry item
        /// to the draw group and returns true.
        /// </summary>
        private bool DrawBitmap(ISchPainterContext context, SCHInterfaces.ISchImage image, TLocation location, TLocation corner)
        {
            int originalSizeX = 0;
            int originalSizeY = 0;
            // The sizes come back through ref arguments, so a call that leaves them at their
            // initial 0 is treated as an unusable image.
            image.GetImageOriginalSize(ref originalSizeX, ref originalSizeY);
            if ((originalSizeX > 0) && (originalSizeY > 0))
            {
                SchImageGeomeryItem imageItem = new SchImageGeomeryItem(image,
                                                                        GetFontInfo(context, context.FontManager.GetState_DefaultHorizontalSysFontId()),
                                                                        GetBrushInfo(context, Color.Red, false),
                                                                        location.X, location.Y, corner.X, corner.Y,
                                                                        context.DrawGroup.WorldTransform,
                                                                        context.Settings.PaintColorMode);
                // The metafile flag is set after construction, so the item carries the current
                // output mode when the draw group renders it.
                imageItem.IsMetaFile = context.Settings.IsMetaFile;
                context.DrawGroup.DrawGeometryItem(imageItem);
                return true;
            }
            return false;
        }

        public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            SCHInterfaces.ISchImage image = graphicalObject.DrawObj as SCHInterfaces.ISchImage;
            if (image == null)
                return;
            TLocation location = image.GetState_Location();
            TLocation corner = image.GetState_Corner();
            Color borderColor = ColorManager.FromDelphiColor(image.GetState_Color());

            // to draw an image we use the following order:
            // 1. bitmap
            // 2. if bitmap has an error draw error text
            if (!DrawBitmap(context, image, location, corner))
            {
                // Width and height are absolute differences, so the frame size stays non-negative
                // whichever of location and corner holds the larger coordinates.
                Rectangle rect = new Rectangle(location.X, location.Y, (location.X - corner.X).MathAbs(), (location.Y - corner.Y).MathAbs());
                FontInfo font = GetFontInfo(context, context.FontManager.GetState_DefaultHorizontalSysFontId());
                Color areaColor = ColorManager.FromDelphiColor(image.GetState_AreaColor());
                DrawTextFrame(context, image.GetState_ErrorText(), font, rect, borderColor, areaColor, Rt_Schematic.THorizontalAlign.eHorizCentreAlign, true, true);
            }

            // 3. if image is solid, draw its border
            if (image.GetState_IsSolid())
            {
                // The origin is the smaller coordinate on each axis, so location (100,200) and
                // corner (40,50) give a rectangle at (40,50) of size 60×150, and its edges span
                // exactly the two points.
                Rectangle fillRectangle = new Rectangle(Math.Min(location.X, corner.X), Math.Min(location.Y, corner.Y),
                                                        (location.X - corner.X).MathAbs(), (location.Y - corner.Y).MathAbs());
                // The stored line width is an index into SchematicConstants.LineWidth, not a width
                // in coordinates.
                PenInfo pen = GetPenInfo(context, borderColor, SchematicConstants.LineWidth[image.GetState_LineWidth()], 0, 1);
                DrawRectangle(context, pen, fillRectangle.Left, fillRectangle.Top, fillRectangle.Right, fillRectangle.Bottom);
            }
        }
    }
}
