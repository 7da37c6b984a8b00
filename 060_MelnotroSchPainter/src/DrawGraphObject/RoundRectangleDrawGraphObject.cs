/*
 * Extends rectangle drawing to rounded rectangles. It draws the shape with X and Y corner radii
 * and adds four radius handles, each offset from the location and corner points by those radii.
 * Radius handles are positioned from the object's own location, corner and radii rather than from
 * its bounds. They are drawn and hit-tested before the inherited eight rectangle handles, and each
 * maps to the same resize result as its neighbouring corner.
 */
using System;
using System.Drawing;
using Melnotro.GeometryMaker;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class RoundRectangleDrawGraphObject : RectangleDrawGraphObject
    {
        /// <summary>
        /// Drawing of rounded rectangle.
        /// </summary>
        /// <param name="graphicalObject">Object with information about drawing object.</param>
        /// <param name="context">Painter object.</param>
        public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            IRoundRectangle rect = graphicalObject.DrawObj as IRoundRectangle;
            if (rect == null)
                return;

            Color color = ColorManager.FromDelphiColor(rect.GetState_Color());
            TLocation location = rect.GetState_Location();
            TLocation corner = rect.GetState_Corner();
            // A zero-width or zero-height rectangle is skipped entirely, with no fill and no
            // outline.
            if (location.X == corner.X || location.Y == corner.Y)
                return;

            PenInfo pen = GetPenInfo(context, color, SchematicConstants.LineWidth[rect.GetState_LineWidth()]);
            pen.DashStyle = SchematicConstants.LineStyle[rect.GetState_LineStyle()];
            int xRadius = rect.GetState_CornerXRadius();
            int yRadius = rect.GetState_CornerYRadius();

            // Fill is painted before the rounded outline so the border stays on top.
            if (rect.GetState_IsSolid())
            {
                Color fillColor = ColorManager.FromDelphiColor(rect.GetState_AreaColor());
                if (rect.GetState_Transparent())
                    fillColor = Color.FromArgb(SchematicConstants.SemiTransparentAlpha, fillColor);
                BrushInfo backgroundBrush = GetBrushInfo(context, fillColor, false);
                FillRoundedRectangle(context, backgroundBrush, location.X, location.Y, corner.X, corner.Y, xRadius, yRadius);
            }

            DrawRoundedRectangle(context, pen, location.X, location.Y, corner.X, corner.Y, xRadius, yRadius);
        }

        /// <summary>
        /// The four radius handles are drawn first, and the base then draws the eight bounding
        /// handles over them.
        /// </summary>
        public override void DrawGraphicalHandles(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            IRoundRectangle roundRectangle = graphicalObject.DrawObj as IRoundRectangle;
            if (roundRectangle == null)
                return;

            Handles handles = PrepareGraphicalHandlesLocation(roundRectangle);
            BrushInfo brush = GetGraphicalHandleBrush(context, graphicalObject);
            PenInfo pen = GetGraphicalHandlePen(context);
            DrawGraphicalHandle(context, handles.LocationRoundLeftTop, brush, pen);
            DrawGraphicalHandle(context, handles.LocationRoundLeftBottom, brush, pen);
            DrawGraphicalHandle(context, handles.LocationRoundRightTop, brush, pen);
            DrawGraphicalHandle(context, handles.LocationRoundRightBottom, brush, pen);
            base.DrawGraphicalHandles(graphicalObject, context);
        }

        /// <summary>
        /// Example: location (0,0), corner (1000,600) and radii 100 and 50 give LeftTop (100,50),
        /// LeftBottom (100,550), RightTop (900,50) and RightBottom (900,550).
        /// </summary>
        private Handles PrepareGraphicalHandlesLocation(IRoundRectangle rectangle)
        {
            TLocation location = rectangle.GetState_Location();
            TLocation corner = rectangle.GetState_Corner();
            int xRadius = rectangle.GetState_CornerXRadius();
            int yRadius = rectangle.GetState_CornerYRadius();
            Handles handles;
            handles.LocationRoundLeftBottom = new Point(location.X + xRadius, corner.Y - yRadius);
            handles.LocationRoundLeftTop = new Point(location.X + xRadius, location.Y + yRadius);
            handles.LocationRoundRightBottom = new Point(corner.X - xRadius, corner.Y - yRadius);
            handles.LocationRoundRightTop = new Point(corner.X - xRadius, location.Y + yRadius);
            return handles;
        }

        public override THitTestResult HitTest(ISchPainterContext context, DrawObjectInfo graphObject, ISCHHitTester hitTester, int x, int y)
        {
            IRoundRectangle roundRectangle = graphObject.DrawObj as IRoundRectangle;
            if (roundRectangle == null)  
                return THitTestResult.THitTest_None;
            // Radius handles are checked first; if none matches, the base still tests the eight
            // bounding handles.
            if (graphObject.Selected)
            {
                Handles handles = PrepareGraphicalHandlesLocation(roundRectangle);
                if (context.Settings.IsPointOnHandle(handles.LocationRoundLeftTop, x, y))
                    return THitTestResult.THitTest_ResizeLeftTop;
                if (context.Settings.IsPointOnHandle(handles.LocationRoundLeftBottom, x, y))
                    return THitTestResult.THitTest_ResizeLeftBottom;
                if (context.Settings.IsPointOnHandle(handles.LocationRoundRightTop, x, y))
                    return THitTestResult.THitTest_ResizeRightTop;
                if (context.Settings.IsPointOnHandle(handles.LocationRoundRightBottom, x, y))
                    return THitTestResult.THitTest_ResizeRightBottom;
            }

            return base.HitTest(context, graphObject, hitTester, x, y);
        }

        /// <summary>
        /// A separate type from the base class's private Handles, holding only the four radius
        /// handles.
        /// </summary>
        private struct Handles
        {
            public Point LocationRoundLeftTop;
            public Point LocationRoundLeftBottom;
            public Point LocationRoundRightTop;
            public Point LocationRoundRightBottom;
        }
    }
}
