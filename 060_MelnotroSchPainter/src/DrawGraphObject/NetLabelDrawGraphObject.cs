/*
 * Renders net labels. The display text is drawn at a corner of the label's own bounding rectangle
 * chosen by its orientation. When the label has a superscript string, a parenthesised superscript
 * in a colour derived from the label colour is also drawn at the opposite end. Optimized settings
 * suppress all of this, and the superscript further needs a displayable superscript and an owner
 * document.
 */
using System.Drawing;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using NLog;
using rt_basic;
using Rt_Schematic;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class NetLabelDrawGraphObject : LabelDrawGraphObject
    {
        /// <summary>
        /// Maps each quarter turn to one bounding-box corner: 0° Left/Top, 90° Right/Top, 180°
        /// Right/Bottom, 270° Left/Bottom; any other value keeps the label's own location. The
        /// context argument is not read.
        /// </summary>
        protected Point GetNetLabelJustifiedLocation(ISchPainterContext context, SCHInterfaces.ILabel label)
        {
            Point result;
            // TLocation is a struct, so overwriting X and Y below changes only this local copy.
            TLocation location = label.GetState_Location();
            Rectangle bound = label.GetState_OwnBoundingRectangle().ToRectangle();
            switch (label.GetState_Orientation())
            {
                case TRotationBy90.eRotate0:
                    location.X = bound.Left;
                    location.Y = bound.Top;
                    break;
                case TRotationBy90.eRotate90:
                    location.X = bound.Right;
                    location.Y = bound.Top;
                    break;
                case TRotationBy90.eRotate180:
                    location.X = bound.Right;
                    location.Y = bound.Bottom;
                    break;
                case TRotationBy90.eRotate270:
                    location.X = bound.Left;
                    location.Y = bound.Bottom;
                    break;
            }
            result = new Point(location.X, location.Y);
            return result;
        }

        protected void DrawNetLabelSuperscript(ISchPainterContext context, SCHInterfaces.ILabel label)
        {
            // Two early exits: labels that cannot show a superscript, and drawing without an owner
            // document.
            if (!label.CanDisplaySuperScript())
                return;

            if (context.DrawProperties.OwnerDocument == null)
                return;

            FontInfo font = GetFontInfo(context, label.GetState_SuperscriptFontId());
            string value = label.GetState_SuperscriptString();
            // The measured size shifts the anchor away from the bounding edges so the superscript
            // sits outside the label text.
            Size textSize = MeasureString(context, value, font, false);
            Basic.TCoordRect labelBound = label.GetState_OwnBoundingRectangle();
            TRotationBy90 orientation = label.GetState_Orientation();
            TLocation location;
            // For 0° the anchor is one text width left of Right and one text height below Top;
            // e.g. Right 5000, Top 1000 and a 300×100 text give (4700, 900). The other turns
            // mirror this against the opposite edges, and an unknown orientation falls back to the
            // label location.
            switch (orientation)
            {
                case TRotationBy90.eRotate0:
                    location.X = labelBound.Right - textSize.Width;
                    location.Y = labelBound.Top - textSize.Height;
                    break;
                case TRotationBy90.eRotate90:
                    location.X = labelBound.Left + textSize.Width;
                    location.Y = labelBound.Top - textSize.Height;
                    break;
                case TRotationBy90.eRotate180:
                    location.X = labelBound.Left + textSize.Width;
                    location.Y = labelBound.Bottom + textSize.Height;
                    break;
                case TRotationBy90.eRotate270:
                    location.X = labelBound.Right - textSize.Width;
                    location.Y = labelBound.Bottom + textSize.Height;
                    break;
                default:
                    location = label.GetState_Location();
                    break;
            }
            string displayedText = label.GetState_SuperScriptDisplayString();
            // Wraps the shown value in parentheses, e.g. "2" becomes "(2)".
            displayedText = string.Format("({0})", displayedText);

            // The label colour is passed through ModifyColor with the value 70 and the document
            // area colour instead of being used as is.
            Color color = ColorManager.ModifyColor(70, ColorManager.FromDelphiColor(label.GetState_Color()), context.DrawProperties.DocumentAreaColor);
            DrawTextWithOverline(context, location.X, location.Y, displayedText, font, color, TextAlignment.Bottom, orientation);
        }

        public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            // Optimized mode skips net labels entirely, superscript included.
            if (context.Settings.Optimized)
                return;
            if (!(graphicalObject.DrawObj is SCHInterfaces.ISchNetLabel label))
                return;
            // The anchor corner follows GetState_Orientation, while the text itself is drawn with
            // GetState_DrawOrientation.
            Point location = GetNetLabelJustifiedLocation(context, label);
            string text = label.GetState_DisplayString();
            FontInfo font = GetFontInfo(context, label.GetState_FontId());
            Color color = ColorManager.FromDelphiColor(label.GetState_Color());
            TRotationBy90 orientation = label.GetState_DrawOrientation();
            DrawTextWithOverline(context, location.X, location.Y, text, font, color, TextAlignment.Bottom, orientation);

            // An empty or null superscript string skips the superscript call;
            // DrawNetLabelSuperscript still makes its own display and owner-document checks.
            if (!string.IsNullOrEmpty(label.GetState_SuperscriptString()))
            {
                DrawNetLabelSuperscript(context, label);
            }
        }
    }
}
