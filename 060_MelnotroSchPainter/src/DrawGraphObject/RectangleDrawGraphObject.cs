/*
 * Draws rectangle objects with their eight resize handles and maps clicks on those handles to
 * specific resize actions. DoDraw optionally fills the area between location and corner (with
 * reduced alpha when transparent) and then strokes a mitered outline. Handle positions come from
 * the object's NonAccessibleChildrenBounds through one private method shared by drawing and hit
 * testing, so the drawn handles and the clickable spots coincide. The handle names pair
 * Rectangle.Bottom with "Top" and Rectangle.Top with "Bottom", so the larger Y value is treated as
 * the top edge.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Melnotro.Dxp.Classes;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class RectangleDrawGraphObject : DrawGraphObjectBase
    {
        /// <summary>
        /// Drawing of rectangle.
        /// </summary>
        /// <param name="graphicalObject">Object with information about drawing object.</param>
        /// <param name="context">Painter object.</param>
        public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            IRectangle rect = graphicalObject.DrawObj as IRectangle;
            if (rect == null)
                return;

            // The transparency flag matters only when the rectangle is solid.
            bool transparent = rect.GetState_Transparent();
            Color color = ColorManager.FromDelphiColor(rect.GetState_Color());
            TLocation location = rect.GetState_Location();
            TLocation corner = rect.GetState_Corner();
             
            PenInfo pen = GetPenInfo(context, color, SchematicConstants.LineWidth[rect.GetState_LineWidth()]);
            pen.DashStyle = SchematicConstants.LineStyle[rect.GetState_LineStyle()];
            // A miter join keeps the outline's corners square instead of rounded or bevelled.
            pen.LineJoin = LineJoin.Miter;

            // The fill goes down before the outline so the border is not covered.
            if (rect.GetState_IsSolid())
            {
                Color fillColor = ColorManager.FromDelphiColor(rect.GetState_AreaColor());
                if (transparent)
                    fillColor = Color.FromArgb(SchematicConstants.SemiTransparentAlpha, fillColor);
                BrushInfo backgroundBrush = GetBrushInfo(context, fillColor, false);
                FillRectangle(context, backgroundBrush, location.X, location.Y, corner.X, corner.Y);
            }

            DrawRectangle(context, pen, location.X, location.Y, corner.X, corner.Y);
        }

        /// <summary>
        /// All eight handles share one brush and pen, so the drawing order has no visible effect.
        /// </summary>
        public override void DrawGraphicalHandles(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            Handles handles = PrepareGraphicalHandlesLocation(graphicalObject);
            BrushInfo brush = GetGraphicalHandleBrush(context, graphicalObject);
            PenInfo pen = GetGraphicalHandlePen(context);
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
        /// Midpoints use integer division: Left 0 and Right 1001 give a mid X of 500.
        /// </summary>
        private Handles PrepareGraphicalHandlesLocation(DrawObjectInfo graphicalObject)
        {
            Rectangle rectangle = graphicalObject.NonAccessibleChildrenBounds;
            Handles handles;
            // Uses Bottom for "Top", following the Y-up naming described above.
            handles.LocationRightTop = new Point(rectangle.Right, rectangle.Bottom);
            handles.LocationLeftBottom = new Point(rectangle.Left, rectangle.Top);
            handles.LocationLeftTop = new Point(rectangle.Left, rectangle.Bottom);
            handles.LocationRightBottom = new Point(rectangle.Right, rectangle.Top);
            handles.LocationLeftMidY = new Point(rectangle.Left, (rectangle.Bottom + rectangle.Top)/2);
            handles.LocationRightMidY = new Point(rectangle.Right, (rectangle.Bottom + rectangle.Top) / 2);
            handles.LocationMidXTop = new Point((rectangle.Left + rectangle.Right)/2, rectangle.Bottom);
            handles.LocationMidXBottom = new Point((rectangle.Left + rectangle.Right) / 2, rectangle.Top);
            return handles;
        }

        public override THitTestResult HitTest(ISchPainterContext context, DrawObjectInfo graphObject, ISCHHitTester hitTester, int x, int y)
        {
            if (!(graphObject.DrawObj is IRectangle))
                return THitTestResult.THitTest_None;
            // Corners are tested before edge midpoints and the first match wins, so on a rectangle
            // small enough for handles to overlap, the corner resize takes precedence.
            if (graphObject.Selected)
            {
                Handles handles = PrepareGraphicalHandlesLocation(graphObject);
                if (context.Settings.IsPointOnHandle(handles.LocationRightTop, x, y))
                    return THitTestResult.THitTest_ResizeRightTop;
                if (context.Settings.IsPointOnHandle(handles.LocationLeftBottom, x, y))
                    return THitTestResult.THitTest_ResizeLeftBottom;
                if (context.Settings.IsPointOnHandle(handles.LocationLeftTop, x, y))
                    return THitTestResult.THitTest_ResizeLeftTop;
                if (context.Settings.IsPointOnHandle(handles.LocationRightBottom, x, y))
                    return THitTestResult.THitTest_ResizeRightBottom;
                if (context.Settings.IsPointOnHandle(handles.LocationLeftMidY, x, y))
                    return THitTestResult.THitTest_ResizeLeftMidY;
                if (context.Settings.IsPointOnHandle(handles.LocationRightMidY, x, y))
                    return THitTestResult.THitTest_ResizeRightMidY;
                if (context.Settings.IsPointOnHandle(handles.LocationMidXTop, x, y))
                    return THitTestResult.THitTest_ResizeMidXTop;
                if (context.Settings.IsPointOnHandle(handles.LocationMidXBottom, x, y))
                    return THitTestResult.THitTest_ResizeMidXBottom;
            }

            // Unselected rectangles, and points off every handle, fall back to the base hit test.
            return base.HitTest(context, graphObject, hitTester, x, y);
        }

        /// <summary>
        /// A plain value holder. As a struct local, every field must be assigned before it is
        /// returned, so adding a field means setting it in PrepareGraphicalHandlesLocation.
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
    }
}
