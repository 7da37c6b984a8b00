/*
 * Handles comment thread notes in the schematic painter. DrawSelection draws nothing and
 * GetSelectionState always reports None. DrawGuideLines outlines a note only while it is
 * collapsed. DrawGraphicalHandles places eight handles on the note's NonAccessibleChildrenBounds:
 * the four corners and the midpoint of each side, all computed by PrepareGraphicalHandlesLocation.
 */
using System.Drawing;
using Melnotro.GeometryMaker;
using Basic;
using dxp;
using rt_basic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class CommentThreadNoteDrawGraphObject : DrawGraphObjectBase
    {
        /// <summary>
        /// As PrepareGraphicalHandlesLocation fills them, fields named Top take bounds.Bottom and
        /// fields named Bottom take bounds.Top.
        /// </summary>
        private struct Handles
        {
            public Point LocationRightTop;
            public Point LocationLeftBottom;
            public Point LocationLeftTop;
            public Point LocationRightBottom;
            public Point LocationLeftMidY;
            public Point LocationRightMidY;
            public Point LocationMidXTop;
            public Point LocationMidXBottom;
        }

        public override void DrawSelection(DrawObjectInfo graphicalObject, ISchPainterContext context, bool allowHandles, bool allowGuideLines)
        {
        }

        /// <summary>
        /// Reports None for every note regardless of context or object.
        /// </summary>
        protected override SelectionState GetSelectionState(ISchPainterContext context, DrawObjectInfo obj)
        {
            return SelectionState.None;
        }

        /// <summary>
        /// Midpoints use integer division, which truncates toward zero. For example, Left 0 and
        /// Right 11 give 5.
        /// </summary>
        private Handles PrepareGraphicalHandlesLocation(DrawObjectInfo graphicalObject)
        {
            var bounds = graphicalObject.NonAccessibleChildrenBounds;
            return new Handles
            {
                LocationRightTop = new Point(bounds.Right, bounds.Bottom),
                LocationLeftBottom = new Point(bounds.Left, bounds.Top),
                LocationLeftTop = new Point(bounds.Left, bounds.Bottom),
                LocationRightBottom = new Point(bounds.Right, bounds.Top),
                LocationLeftMidY = new Point(bounds.Left, (bounds.Bottom + bounds.Top) / 2),
                LocationRightMidY = new Point(bounds.Right, (bounds.Bottom + bounds.Top) / 2),
                LocationMidXTop = new Point((bounds.Left + bounds.Right) / 2, bounds.Bottom),
                LocationMidXBottom = new Point((bounds.Left + bounds.Right) / 2, bounds.Top),
            };
        }

        /// <summary>
        /// Only collapsed notes get an outline, drawn around the note's own bounding rectangle with
        /// the guide-line pen.
        /// </summary>
        public override void DrawGuideLines(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            if (!(graphicalObject.DrawObj is ICommentThreadNote commentNote))
            {
                return;
            }

            if (!commentNote.GetState_Collapsed())
            {
                return;
            }

            var rectangle = commentNote.GetState_OwnBoundingRectangle().ToRectangle();
            var tempBrush = GetGuideLinePenInfo(context, graphicalObject);
            DrawRectangle(context, tempBrush, rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
        }

        /// <summary>
        /// All eight handles share one brush and one pen, so they differ only by position.
        /// </summary>
        public override void DrawGraphicalHandles(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            var handles = PrepareGraphicalHandlesLocation(graphicalObject);
            var brush = GetGraphicalHandleBrush(context, graphicalObject);
            var pen = GetGraphicalHandlePen(context);
            DrawGraphicalHandle(context, handles.LocationRightTop, brush, pen);
            DrawGraphicalHandle(context, handles.LocationLeftBottom, brush, pen);
            DrawGraphicalHandle(context, handles.LocationLeftTop, brush, pen);
            DrawGraphicalHandle(context, handles.LocationRightBottom, brush, pen);
            DrawGraphicalHandle(context, handles.LocationLeftMidY, brush, pen);
            DrawGraphicalHandle(context, handles.LocationRightMidY, brush, pen);
            DrawGraphicalHandle(context, handles.LocationMidXTop, brush, pen);
            DrawGraphicalHandle(context, handles.LocationMidXBottom, brush, pen);
        }

        /// <summary>
        /// Draws the given text in a size-8 Marlett font with its origin at the button rectangle's
        /// left and bottom edges, in the graphic text colour.
        /// </summary>
        private void DrawCollapseButton(ISchPainterContext context, ICommentThreadNote commentNote, string text)
        {
            var rect = commentNote.GetState_CollapseButtonRectangle().ToRectangle();
            var fontId = context.FontManager.GetFontID(8, 0, false, false, false, false, "Marlett");
            var fontInfo = GetFontInfo(context, fontId);
            var brush = GetBrushInfo(context, ColorManager.GraphicTextColor);
            DrawSingleLineText(context, rect.Left, rect.Bottom, text, fontInfo, brush);
        }

        public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            if (!(graphicalObject.DrawObj is ICommentThreadNote commentNote))
            {
                return;
            }

            // Nothing further happens without an owner document.
            if (context.DrawProperties.OwnerDocument == null)
            {
                return;
            }

            var uiService = DXP.Edms.GetCurrentCommentsServicePreferences();
        }

        /// <summary>
        /// Centre point with integer halves, truncating toward zero as in
        /// PrepareGraphicalHandlesLocation.
        /// </summary>
        private Point GetRectCenter(TCoordRect rect)
        {
            return new Point((rect.Left + rect.Right) / 2, (rect.Top + rect.Bottom) / 2);
        }
    }
}
