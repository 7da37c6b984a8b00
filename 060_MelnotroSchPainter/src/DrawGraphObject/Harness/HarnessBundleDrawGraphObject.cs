/*
 * Draws a harness bundle: an auto-wired bundle with more than two vertices gets a polyline in its
 * own line style followed by a dotted final stretch, and one with exactly two vertices becomes a
 * single dotted line. Other bundles are drawn by the base wire routines, with look-ahead while an
 * end point is being edited. Afterwards an optional underline is drawn into the context's
 * transparent back group with a wider pen.
 */
using System;
using System.Numerics;
using System.Drawing;
using Melnotro.GeometryMaker;
using Rt_Schematic;
using Basic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject.Harness
{
    internal class HarnessBundleDrawGraphObject : WireDrawGraphObject
    {
        private void UnderlineHarnessBundle(DrawObjectInfo info, ISchHarnessBundle bus, ISchPainterContext context)
        {
            uint _underlineColor = context.DrawProperties.OwnerDocument.Get_UnderlineColorForDrawing(bus);
            // A zero colour value or a missing transparent back group means no underline is drawn.
            if ((_underlineColor <= 0U) || (context.TransparentBackGroup == null))
                return;
            string groupId = info.GetTransparentBackId(context);
            IGeometryGroupContext underlineGroup = null;
            // Nothing is drawn unless the call reports that the group for this object's id was
            // obtained.
            if (!context.Graphics.CreateOrFindEmptyGroup(context.TransparentBackGroup, groupId, out underlineGroup))
                return;
            // The width is the bus line width plus 233333, but never below 500000; for example, a
            // bus width of 300000 gives 533333, while 200000 gives 433333, which is raised to
            // 500000.
            int underlineWidth = Math.Max(500000, SchematicConstants.BusLineWidth[bus.GetState_LineWidth()] + 233333);
            DrawUnderlined(context.CloneWithNewGroup(underlineGroup), info, bus, ColorManager.FromDelphiColor(_underlineColor), underlineWidth);
        }
        public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            // Objects that are not harness bundles, or that have no owner document, produce no
            // drawing at all, not even an underline.
            if (!(graphicalObject.DrawObj is ISchHarnessBundle schHarnessBundle))
                return;
            if (context.DrawProperties.OwnerDocument == null)
                return;
            int state_verticesCount = schHarnessBundle.GetState_VerticesCount();
            if (schHarnessBundle.GetState_AutoWire())
            {
                Color delphiColor = ColorManager.FromDelphiColor(schHarnessBundle.GetState_Color());
                int busLineWidth = SchematicConstants.BusLineWidth[schHarnessBundle.GetState_LineWidth()];
                // A single vertex returns here, so the underline at the end is skipped as well.
                if (state_verticesCount == 1)
                    return;
                if (state_verticesCount != 2)
                {
                    // The first range uses the bundle's own line style, and the range starting at
                    // count - 2 is drawn dotted.
                    Point[] vertexRange = this.GetVertexRange(schHarnessBundle, 1, state_verticesCount - 2);
                    PenInfo pen;
                    PenInfo shadowPenFront;
                    PenInfo shadowPenBack;
                    this.GetWirePens(context, delphiColor, busLineWidth, SchematicConstants.LineStyle[schHarnessBundle.GetState_LineStyle()], out pen, out shadowPenFront, out shadowPenBack);
                    this.DrawPolyLine(context, vertexRange, pen, shadowPenFront, shadowPenBack);
                    Point[] pointArray = this.GetVertexRange(schHarnessBundle, state_verticesCount - 2, 2);
                    this.GetPenInfo(context, delphiColor, busLineWidth, DashStyleInfo.EDLineDashStyleDot, 1f);
                    this.GetWirePens(context, delphiColor, busLineWidth, DashStyleInfo.EDLineDashStyleDot, out pen, out shadowPenFront, out shadowPenBack);
                    this.DrawPolyLine(context, pointArray, pen, shadowPenFront, shadowPenBack);
                }
                else
                {
                    PenInfo penInfo = this.GetPenInfo(context, delphiColor, busLineWidth, DashStyleInfo.EDLineDashStyleDot, 1f);
                    Point[] vertexRange = this.GetVertexRange(schHarnessBundle, 1, 2);
                    this.DrawLine(context, penInfo, vertexRange[0].X, vertexRange[0].Y, vertexRange[1].X, vertexRange[1].Y);
                }
            }
            else if (state_verticesCount != 2 && schHarnessBundle.GetState_EditingEndPoint())
                this.DrawWireWithLookAhead(graphicalObject, schHarnessBundle, context);
            else
                this.DrawNormal(graphicalObject, schHarnessBundle, context);
            this.UnderlineHarnessBundle(graphicalObject, schHarnessBundle, context);
        }
    }
}
