/*
 * Paints schematic notes as a sheet with a folded corner. The layers are a semi-transparent shadow
 * outline shifted by 200000 in X and -200000 in Y, the note body, and its text or object
 * references unless collapsed. A fold triangle follows at the Right/Top corner, then a collapse
 * toggle triangle near Left/Bottom. Every shape is derived from the note's bounding rectangle with
 * fixed offsets. Metafile output can exclude all notes or only collapsed ones, and nothing is
 * drawn without an owner document.
 */
using System.Drawing;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class NoteDrawGraphObject : TextFrameDrawGraphObject
    {
        /// <summary>
        /// Five vertices trace the outline with the Right/Top corner cut by a diagonal 1000000 long
        /// on each axis: Left/Top, Left/Bottom, Right/Bottom, Right at Top+1000000, then
        /// Right-1000000 at Top.
        /// </summary>
        private Point[] SetupNoteVerticesArray(Rectangle boundRect)
        {
            return new Point[] { new Point(boundRect.Left, boundRect.Top), new Point(boundRect.Left, boundRect.Bottom),
                                 new Point(boundRect.Right, boundRect.Bottom), new Point(boundRect.Right, boundRect.Top + 1000000),
                                 new Point(boundRect.Right - 1000000, boundRect.Top) };
        }

        /// <summary>
        /// The fold triangle shares the two cut points of the outline and adds their inner corner
        /// (Right-1000000, Top+1000000), so it fills exactly the cut-off area.
        /// </summary>
        private Point[] SetupNoteCornerVerticesArray(Rectangle boundRect)
        {
            return new Point[] { new Point(boundRect.Right - 1000000, boundRect.Top + 1000000), new Point(boundRect.Right - 1000000, boundRect.Top),
                                 new Point(boundRect.Right, boundRect.Top + 1000000) };
        }

        /// <summary>
        /// The button occupies a 400000 square inset 100000 from Left and Bottom. With Left 0 and
        /// Bottom 5000000 the box spans X 100000..500000 and Y 4500000..4900000. Collapsed, the
        /// base lies on the bottom edge with the apex at (300000, 4600000); expanded, it lies on
        /// the top edge with the apex at (300000, 4800000).
        /// </summary>
        private Point[] SetupNoteCollapseButtonVerticesArray(Rectangle boundRect, bool collapsed)
        {
            int left = boundRect.Left + 100000;
            int top = boundRect.Bottom - 100000 - 400000;
            int right = boundRect.Left + 100000 + 400000;
            int bottom = boundRect.Bottom - 100000;
            if (collapsed)
                return new Point[]{new Point(left, bottom),
                                   new Point(right, bottom),
                                   new Point((left + right)/2, top + 100000)};
            return new Point[]{new Point(left, top),
                                   new Point(right, top),
                                   new Point((left + right)/2, bottom - 100000)};
        }

        private void DrawAbstractNote(ISchPainterContext context, DrawObjectInfo graphObject, SCHInterfaces.INote note, Rectangle boundRect, Color color, Color areaColor, Color textColor, FontInfo font, int lineWidth)
        {
            Color documentAreaColor = context.DrawProperties.DocumentAreaColor;
            // Shadow colours mix the note colours with the shadow base, adjust them against the
            // document background, then apply semi-transparent alpha.
            Color shadowColor = ColorManager.ModifyColor(75, ColorManager.ColorSplit(color, ColorManager.ShadowBase, 0.2), documentAreaColor);
            PenInfo shadowPenInfo = GetPenInfo(context, Color.FromArgb(SchematicConstants.SemiTransparentAlpha, shadowColor), lineWidth, 0);
            int shadowOffset = 200000;
            Color shadowAreaColor = ColorManager.ModifyColor(85, ColorManager.ColorSplit(areaColor, ColorManager.ShadowBase, 0.2), documentAreaColor);
            BrushInfo shadowBrushInfo = GetBrushInfo(context, Color.FromArgb(SchematicConstants.SemiTransparentAlpha, shadowAreaColor), false);
            var shadowVertices = SetupNoteVerticesArray(boundRect);
            shadowVertices.Offset(shadowOffset, -shadowOffset);
            FillPolygon(context, shadowBrushInfo, shadowVertices);
            DrawPolygon(context, shadowPenInfo, shadowVertices);
            // The opposite offset puts the vertices back on the bounding outline, and the body is
            // painted after the shadow so it covers the overlap.
            shadowVertices.Offset(-shadowOffset, shadowOffset);
            PenInfo noteBorderPenInfo = GetPenInfo(context, color, lineWidth, 0);
            BrushInfo noteBrushInfo = GetBrushInfo(context, areaColor, false);
            FillPolygon(context, noteBrushInfo, shadowVertices);
            DrawPolygon(context, noteBorderPenInfo, shadowVertices);
            bool collapsed = note.GetState_Collapsed();
            if (!collapsed)
            {
                Color textDrawColor = DrawGraphObjectBase.GetDrawingColorForObject(graphObject, context, textColor, documentAreaColor);
                int textMargin = note.GetState_TextMargin();
                // The inset handed to GetTextRect is line width plus the note's text margin, e.g.
                // 10000 + 50000 = 60000.
                int offset = lineWidth + textMargin;
                Rectangle textRect = GetTextRect(new Point(boundRect.Left, boundRect.Top), new Point(boundRect.Right, boundRect.Bottom), offset);
                // Notes with reference items draw those references instead of their display
                // string.
                if (note.HasAnyReferenceItems())
                    DrawObjectReferences(context, note, font, textDrawColor);
                else
                    DrawTextFrame(context, note.GetState_DisplayString(), font, textRect, textDrawColor, areaColor, note.GetState_Alignment(), note.GetState_WordWrap(), note.GetState_ClipToRect());
            }
            Color shadowFoldColor, foldBorderColor;
            // A collapsed note's fold uses the plain area and border colours; an expanded one
            // derives shaded fold colours.
            if (collapsed)
            {
                shadowFoldColor = areaColor;
                foldBorderColor = color;
            }
            else
            {
                shadowFoldColor = DrawGraphObjectBase.GetDrawingColorForObject(graphObject, context, ColorManager.ShadowBase);
                // This line reads shadowFoldColor as the shadow base before the next line
                // overwrites it, so the two lines must stay in this order.
                foldBorderColor = ColorManager.ModifyColor(75, ColorManager.ColorSplit(color, shadowFoldColor, 0.2), documentAreaColor);
                shadowFoldColor = ColorManager.ModifyColor(75, ColorManager.ColorSplit(areaColor, shadowFoldColor, 0.8), documentAreaColor);
            }
            var cornerVertexes = SetupNoteCornerVerticesArray(boundRect);
            PenInfo shadowColorPenInfo = GetPenInfo(context, foldBorderColor, lineWidth, 0);
            BrushInfo shadowColorBrushInfo = GetBrushInfo(context, shadowFoldColor, false);
            FillPolygon(context, shadowColorBrushInfo, cornerVertexes);
            DrawPolygon(context, shadowColorPenInfo, cornerVertexes);
            // The collapse button is drawn in both states, its triangle flipped by the collapsed
            // flag.
            var collapseVertexes = SetupNoteCollapseButtonVerticesArray(boundRect, collapsed);
            Color collapseButtonColor = DrawGraphObjectBase.GetDrawingColorForObject(graphObject, context, ColorManager.NoteCollapse);
            PenInfo collapseButtonPenInfo = GetPenInfo(context, ColorManager.ColorSplit(color, collapseButtonColor, 0.2), lineWidth, 0);
            BrushInfo collapseButtonBrushInfo = GetBrushInfo(context, ColorManager.ColorSplit(areaColor, collapseButtonColor, 0.8), false);
            FillPolygon(context, collapseButtonBrushInfo, collapseVertexes);
            DrawPolygon(context, collapseButtonPenInfo, collapseVertexes);
        }

        public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            SCHInterfaces.INote note = graphicalObject.DrawObj as SCHInterfaces.INote;
            if (note == null)
                return;
            if (context.Settings.IsMetaFile)
            {
                if (!context.Preferences.Get_Metafile_Notes())
                    return;
                // Collapsed notes need a second preference to appear in metafile output.
                if (note.GetState_Collapsed() && !context.Preferences.Get_Metafile_NotesCollapsed())
                    return;
            }
            if (context.DrawProperties.OwnerDocument == null)
                return;
            Rectangle noteArea = note.GetState_OwnBoundingRectangle().ToRectangle();
            Color noteColor = ColorManager.FromDelphiColor(note.GetState_Color());
            Color noteAreaColor = ColorManager.FromDelphiColor(note.GetState_AreaColor());
            Color noteTextColor = ColorManager.FromDelphiColor(note.GetState_TextColor());
            FontInfo font = GetFontInfo(context, note.GetState_FontId());
            // The stored line width is an index into SchematicConstants.LineWidth.
            int noteLineWidth = SchematicConstants.LineWidth[note.GetState_LineWidth()];
            DrawAbstractNote(context, graphicalObject, note, noteArea, noteColor, noteAreaColor, noteTextColor, font, noteLineWidth);
        }
    }
}
