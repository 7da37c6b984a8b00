/*
 * Paints a schematic ellipse, its two radius handles, the hit tests on those handles and its guide
 * lines. Each method first checks that the object carries an IEllipse. When it does not, the
 * method does nothing, or HitTest returns Unused. DrawGraphicalHandles and HitTest both use
 * PrepareGraphicalHandlesLocation, so the handles the user sees are the same points that are
 * hit-tested.
 */
using System.Drawing;
using Melnotro.GeometryMaker;
using Rt_Schematic;
using rt_basic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject;

public class EllipseDrawGraphObject : DrawGraphObjectBase
{
    public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
    {
        if (graphicalObject.DrawObj is not IEllipse ellipse)
        {
            return;
        }

        bool isTransparent = ellipse.GetState_Transparent();
        Color color = ColorManager.FromDelphiColor(ellipse.GetState_Color());
        TLocation location = ellipse.GetState_Location();

        // The line-width state is an index into SchematicConstants.LineWidth, not a width itself.
        PenInfo pen = GetPenInfo(context, color, SchematicConstants.LineWidth[ellipse.GetState_LineWidth()], default, 1);

        int radius = ellipse.GetState_Radius();
        int secondaryRadius = ellipse.GetState_SecondaryRadius();
        // A zero radius on either axis ends the draw before anything is filled or stroked, so a
        // degenerate ellipse leaves no mark.
        if (radius == 0 || secondaryRadius == 0)
        {
            return;
        }

        if (ellipse.GetState_IsSolid())
        {
            Color areaColor = ColorManager.FromDelphiColor(ellipse.GetState_AreaColor());
            if (isTransparent)
            {
                // Transparency only lowers the fill's alpha to SemiTransparentAlpha; the outline
                // keeps its full colour.
                areaColor = Color.FromArgb(SchematicConstants.SemiTransparentAlpha, areaColor);
            }

            BrushInfo fillBrush = GetBrushInfo(context, areaColor);
            // Width and height are passed as full axis lengths: radius 30 and secondary radius 10
            // give 60 by 20.
            FillEllipse(context, fillBrush, location.X, location.Y, radius * 2, secondaryRadius * 2);
        }

        // The outline is stroked after the fill so it stays on top of it.
        DrawEllipse(context, pen, location.X, location.Y, radius * 2, secondaryRadius * 2);
    }

    public override void DrawGraphicalHandles(DrawObjectInfo graphicalObject, ISchPainterContext context)
    {
        if (graphicalObject.DrawObj is not IEllipse ellipse)
        {
            return;
        }

        Handles handles = PrepareGraphicalHandlesLocation(ellipse);
        BrushInfo brush = GetGraphicalHandleBrush(context, graphicalObject);
        PenInfo pen = GetGraphicalHandlePen(context);

        DrawGraphicalHandle(context, handles.RadiusLocation, brush, pen);
        DrawGraphicalHandle(context, handles.SecondaryRadiusLocation, brush, pen);
    }

    /// <summary>
    /// The radius handle sits on the horizontal axis and the secondary one on the vertical axis.
    /// For example, location (100,200) with radius 30 and secondary radius 10 gives (130,200) and
    /// (100,210).
    /// </summary>
    private Handles PrepareGraphicalHandlesLocation(IEllipse ellipse)
    {
        TLocation location = ellipse.GetState_Location();
        int radius = ellipse.GetState_Radius();
        int secondaryRadius = ellipse.GetState_SecondaryRadius();

        return new Handles
        {
            RadiusLocation = new Point(location.X + radius, location.Y),
            SecondaryRadiusLocation = new Point(location.X, location.Y + secondaryRadius),
        };
    }

    public override THitTestResult HitTest(ISchPainterContext context, DrawObjectInfo graphObject, ISCHHitTester hitTester, int x, int y)
    {
        if (graphObject.DrawObj is not IEllipse ellipse)
        {
            return THitTestResult.Unused;
        }

        // Handles only respond while the object is selected. The radius handle is tested first, so
        // where the two overlap (for example both radii zero) RadiusHandle wins. Any other point
        // falls through to the base hit test.
        if (graphObject.Selected)
        {
            Handles handles = PrepareGraphicalHandlesLocation(ellipse);

            if (context.Settings.IsPointOnHandle(handles.RadiusLocation, x, y))
            {
                return THitTestResult.RadiusHandle;
            }

            if (context.Settings.IsPointOnHandle(handles.SecondaryRadiusLocation, x, y))
            {
                return THitTestResult.SecondaryRadiusHandle;
            }
        }

        return base.HitTest(context, graphObject, hitTester, x, y);
    }

    public override void DrawGuideLines(DrawObjectInfo graphicalObject, ISchPainterContext context)
    {
        if (graphicalObject.DrawObj is not IEllipse ellipse)
        {
            return;
        }

        TLocation location = ellipse.GetState_Location();
        int radius = ellipse.GetState_Radius();
        int secondaryRadius = ellipse.GetState_SecondaryRadius();

        PenInfo penInfo = GetGuideLinePenInfo(context, graphicalObject);
        // The guide lines run from the location out to each handle point, marking both radii.
        DrawLine(context, penInfo, location.X, location.Y, location.X + radius, location.Y);
        DrawLine(context, penInfo, location.X, location.Y, location.X, location.Y + secondaryRadius);
    }

    private struct Handles
    {
        public Point RadiusLocation;
        public Point SecondaryRadiusLocation;
    }
}
