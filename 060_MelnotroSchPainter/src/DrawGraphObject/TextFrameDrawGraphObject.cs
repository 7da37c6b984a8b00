/*
 * Draws a text frame in two stages. First it draws the frame's border or solid fill through the
 * rectangle base class, or a dotted outline when inverted drawing is on and the border is hidden.
 * Then it draws either the display string inside an inset rectangle or a row of reference items.
 * GetTextRect computes the inset area from the two corner points and a margin equal to the line
 * width plus the text margin. When a frame has reference items, they replace the plain text
 * completely.
 */
using System;
using System.Drawing;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using Basic;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class TextFrameDrawGraphObject : RectangleDrawGraphObject
    {
        /// <summary>
        /// Normalizes the two corners into a rectangle, then insets it by the margin on each side.
        /// Left and top are clamped so they never pass the center, and width and height never go
        /// below zero. For example, corners (0,0) and (100,40) with margin 30 give left 30, top
        /// min(30,20)=20, width 40 and height max(0,-20)=0.
        /// </summary>
        protected Rectangle GetTextRect(Point pt1, Point pt2, int margin)
        {
            Rectangle rect = new Rectangle(
                Math.Min(pt1.X, pt2.X),
                Math.Min(pt1.Y, pt2.Y),
                Melnotro.Sch.Painter.Extensions.Utils.MathAbs(pt2.X - pt1.X),
                Melnotro.Sch.Painter.Extensions.Utils.MathAbs(pt2.Y - pt1.Y));
            int left = Math.Min(rect.Left + margin, (rect.Left + rect.Right) / 2);
            int top = Math.Min(rect.Top + margin, (rect.Top + rect.Bottom) / 2);
            int width = Math.Max(0, rect.Width - 2 * margin);
            int height = Math.Max(0, rect.Height - 2 * margin);
            return new Rectangle(left, top, width, height);
        }

        public override void DoDraw(
            DrawObjectInfo graphicalObject,
            Melnotro.Sch.Painter.ISchPainterContext context)
        {
            ITextFrame textFrame = graphicalObject.DrawObj as ITextFrame;
            if (textFrame == null)
                return;

            // Without a border, a solid frame is filled by drawing the base rectangle with the
            // frame color set to the area color for the duration of that call.
            if (!textFrame.GetState_ShowBorder())
            {
                if (textFrame.GetState_IsSolid())
                {
                    uint savedColor = textFrame.GetState_Color();
                    textFrame.SetState_Color(textFrame.GetState_AreaColor());
                    // The finally block restores the saved color even if base drawing throws, so
                    // the frame's stored color is not left changed.
                    try
                    {
                        base.DoDraw(graphicalObject, context);
                    }
                    finally
                    {
                        textFrame.SetState_Color(savedColor);
                    }
                }

                // When settings are inverted, a borderless frame gets a thin black dotted outline.
                // The pen is created solid and then switched to dotted.
                if (context.Settings.Inverted)
                {
                    TLocation location = textFrame.GetState_Location();
                    TLocation corner = textFrame.GetState_Corner();
                    var penInfo = GetPenInfo(context, Color.Black,
                        SchematicConstants.LineWidth[TSize.eSmall], DashStyleInfo.Solid, 1f);
                    penInfo.DashStyle = DashStyleInfo.Dot;
                    DrawRectangle(context, penInfo, location.X, location.Y, corner.X, corner.Y);
                }
            }
            else
            {
                base.DoDraw(graphicalObject, context);
            }

            var font = DrawGraphObjectBase.GetFontInfo(context, textFrame.GetState_FontId());
            int lineWidth = SchematicConstants.LineWidth[textFrame.GetState_LineWidth()];
            int textMargin = textFrame.GetState_TextMargin();
            // The inset margin is the pen width plus the text margin, so the text clears the
            // border line.
            var textRect = GetTextRect(textFrame.GetState_Location().ToPoint(), textFrame.GetState_Corner().ToPoint(), lineWidth + textMargin);
            var areaColor = ColorManager.FromDelphiColor(textFrame.GetState_AreaColor());
            // The text color goes through GetDrawingColorForObject with the frame's area color as
            // the background it must stand against.
            var textColor = DrawGraphObjectBase.GetDrawingColorForObject(graphicalObject, context,
                ColorManager.FromDelphiColor(textFrame.GetState_TextColor()), areaColor);

            // When the frame has reference items, they are drawn instead of the display string,
            // and nothing else follows.
            if (textFrame.HasAnyReferenceItems())
            {
                DrawObjectReferences(context, textFrame, font, textColor);
                return;
            }

            DrawTextFrame(context,
                textFrame.GetState_DisplayString(),
                font, textRect, textColor, areaColor,
                textFrame.GetState_Alignment(),
                textFrame.GetState_WordWrap(),
                textFrame.GetState_ClipToRect());
        }

        /// <summary>
        /// Draws each reference item at its stored rectangle and text position. Text items use the
        /// given text color. Error items use dark red. The item whose index equals the last
        /// mouse-over rectangle uses a lighter blue, and all others use dark blue. Because of the
        /// check order, an error item stays red even while it is hovered.
        /// </summary>
        protected void DrawObjectReferences(
            Melnotro.Sch.Painter.ISchPainterContext context,
            ITextFrame text,
            FontInfo font,
            Color color)
        {
            int count = text.GetState_TextReferenceItemCount();
            if (count == 0) return;

            var penInfo = GetPenInfo(context, Color.DarkGray, SchematicConstants.LineWidth[TSize.eSmallest], DashStyleInfo.Solid, 1f);
            var referenceBrush = DrawGraphObjectBase.GetBrushInfo(context, Color.DarkBlue, true);
            var hoverBrush = DrawGraphObjectBase.GetBrushInfo(context, ColorManager.ApplyLight(Color.DarkBlue, 80), true);
            var errorBrush = DrawGraphObjectBase.GetBrushInfo(context, Color.DarkRed, true);
            var backgroundBrush = DrawGraphObjectBase.GetBrushInfo(context, Color.WhiteSmoke, true);
            var textBrush = DrawGraphObjectBase.GetBrushInfo(context, color, true);
            int lastMouseOverRect = text.GetState_LastMouseOverRect();

            for (int i = 0; i < count; i++)
            {
                var item = text.GetState_TextReferenceItem(i);
                var rect = item.GetState_Rect();
                var textPos = item.GetState_TextPos();

                var brush = item.GetState_IsText() ? textBrush :
                    item.GetState_Error() ? errorBrush :
                    (i == lastMouseOverRect ? hoverBrush : referenceBrush);

                // The corner radius is one eighth of the item's height, using integer division. A
                // height of 40 gives 5.
                int cornerRadius = (rect.Bottom - rect.Top) / 8;

                // Only non-text items get a filled, outlined rounded box. The string is drawn
                // afterwards so it sits on top of the box.
                if (!item.GetState_IsText())
                {
                    FillRoundedRectangle(context, backgroundBrush, rect.Left, rect.Top, rect.Right, rect.Bottom, cornerRadius, cornerRadius);
                    DrawRoundedRectangle(context, penInfo, rect.Left, rect.Top, rect.Right, rect.Bottom, cornerRadius, cornerRadius);
                }

                DrawString(context, item.GetState_Text(), font, brush, textPos.X, textPos.Y);
            }
        }
    }
}
