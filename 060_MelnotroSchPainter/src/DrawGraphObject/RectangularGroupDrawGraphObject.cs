/*
 * Gives a rectangular group eight resize handles: the four corners and four edge midpoints of its
 * child bounds. Drawing and hit testing both take positions from PrepareGraphicalHandlesLocation.
 * A subclass that overrides it therefore moves the drawn handles and the clickable ones together.
 * Handles are hit-tested only while the group is selected; otherwise the parametrized-group base
 * decides.
 */
using System.Drawing;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class RectangularGroupDrawGraphObject : ParametrizedGroupDrawGraphObject
    {
        public override void DrawGraphicalHandles( DrawObjectInfo graphicalObject, ISchPainterContext context )
        {
            // All eight handles share one pen and one brush, and the brush is chosen for this
            // object.
            Handles handles = PrepareGraphicalHandlesLocation( graphicalObject );

            var brush = GetGraphicalHandleBrush( context, graphicalObject );
            var pen = GetGraphicalHandlePen( context );

            DrawGraphicalHandle( context, handles.LocationRightTop, brush, pen );
            DrawGraphicalHandle( context, handles.LocationLeftBottom, brush, pen );
            DrawGraphicalHandle( context, handles.LocationLeftTop, brush, pen );
            DrawGraphicalHandle( context, handles.LocationRightBottom, brush, pen );

            DrawGraphicalHandle( context, handles.LocationLeftMidY, brush, pen );
            DrawGraphicalHandle( context, handles.LocationRightMidY, brush, pen );
            DrawGraphicalHandle( context, handles.LocationMidXTop, brush, pen );
            DrawGraphicalHandle( context, handles.LocationMidXBottom, brush, pen );
        }

        protected virtual Handles PrepareGraphicalHandlesLocation( DrawObjectInfo graphicalObject )
        {
            // The names treat the larger Y, bounds.Bottom, as the top edge. Midpoints use integer
            // division, so for Left 0 and Right 5 the middle X is 2.
            Rectangle bounds = graphicalObject.NonAccessibleChildrenBounds;

            return new Handles
            {
                LocationRightTop = new Point( bounds.Right, bounds.Bottom ),
                LocationLeftBottom = new Point( bounds.Left, bounds.Top ),
                LocationLeftTop = new Point( bounds.Left, bounds.Bottom ),
                LocationRightBottom = new Point( bounds.Right, bounds.Top ),

                LocationLeftMidY = new Point( bounds.Left, (bounds.Bottom + bounds.Top) / 2 ),
                LocationRightMidY = new Point( bounds.Right, (bounds.Bottom + bounds.Top) / 2 ),
                LocationMidXTop = new Point( (bounds.Left + bounds.Right) / 2, bounds.Bottom ),
                LocationMidXBottom = new Point( (bounds.Left + bounds.Right) / 2, bounds.Top )
            };
        }

        public override THitTestResult HitTest( ISchPainterContext context
            , DrawObjectInfo graphObject
            , ISCHHitTester hitTester
            , int x, int y )
        {
            // Objects that are not rectangular groups never hit.
            if ( !(graphObject.DrawObj is IRectangularGroup) )
            {
                return THitTestResult.HitTestResult_None;
            }

            if ( graphObject.Selected )
            {
                // check HintTestResult_RectangularGroup_SizeBp_XX.
                Handles handles = PrepareGraphicalHandlesLocation( graphObject );

                // Handles are tested in the order they are drawn, and the first match wins, which
                // decides the result when handles overlap on a very small group. The corners map
                // to codes 01, 03, 00 and 02, and the midpoints to 04 through 07.
                if ( context.Settings.IsPointOnHandle( handles.LocationRightTop, x, y ) )
                {
                    return THitTestResult.HintTestResult_RectangularGroup_SizeBp_01;
                }

                if ( context.Settings.IsPointOnHandle( handles.LocationLeftBottom, x, y ) )
                {
                    return THitTestResult.HintTestResult_RectangularGroup_SizeBp_03;
                }

                if ( context.Settings.IsPointOnHandle( handles.LocationLeftTop, x, y ) )
                {
                    return THitTestResult.HintTestResult_RectangularGroup_SizeBp_00;
                }

                if ( context.Settings.IsPointOnHandle( handles.LocationRightBottom, x, y ) )
                {
                    return THitTestResult.HintTestResult_RectangularGroup_SizeBp_02;
                }

                if ( context.Settings.IsPointOnHandle( handles.LocationLeftMidY, x, y ) )
                {
                    return THitTestResult.HintTestResult_RectangularGroup_SizeBp_04;
                }

                if ( context.Settings.IsPointOnHandle( handles.LocationRightMidY, x, y ) )
                {
                    return THitTestResult.HintTestResult_RectangularGroup_SizeBp_05;
                }

                if ( context.Settings.IsPointOnHandle( handles.LocationMidXTop, x, y ) )
                {
                    return THitTestResult.HintTestResult_RectangularGroup_SizeBp_06;
                }

                if ( context.Settings.IsPointOnHandle( handles.LocationMidXBottom, x, y ) )
                {
                    return THitTestResult.HintTestResult_RectangularGroup_SizeBp_07;
                }
            }

            // An unselected group, or a point off every handle, falls through to the base hit
            // test.
            return base.HitTest( context, graphObject, hitTester, x, y );
        }

        /// <summary>
        /// Holds one point per handle; it is protected so subclasses overriding
        /// PrepareGraphicalHandlesLocation can build their own.
        /// </summary>
        protected struct Handles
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
