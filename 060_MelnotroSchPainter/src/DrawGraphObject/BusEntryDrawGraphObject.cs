/*
 * Draws a bus entry as a line through the base class, may add a semi-transparent underline behind
 * it, and draws a single handle at its midpoint. The underline is drawn only if three conditions
 * hold: the owner document reports a nonzero underline color, a transparent back group exists, and
 * a group for this object can be created or found. Each failed check returns early, leaving only
 * the line drawn.
 */
using System.Drawing;
using Melnotro.GeometryMaker;
using Basic;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class BusEntryDrawGraphObject : LineDrawGraphObject
    {
        public override void DoDraw(
            DrawObjectInfo graphicalObject,
            Melnotro.Sch.Painter.ISchPainterContext context)
        {
            // The base line is drawn first, so it appears even when a later check stops the
            // underline.
            base.DoDraw(graphicalObject, context);

            if (!(graphicalObject.DrawObj is IBusEntry busEntry))
                return;

            uint underlineColor = context.DrawProperties.OwnerDocument.Get_UnderlineColorForDrawing((IBasicContainer)busEntry);
            // An underline color of zero means no underline is drawn.
            if (underlineColor == 0)
                return;

            if (context.TransparentBackGroup == null)
                return;

            string transparentBackId = graphicalObject.GetTransparentBackId(context);
            // The underline goes into a per-object group, under the transparent back group, keyed
            // by the object's transparent back id. The context is then cloned onto that group, so
            // only the underline lands there.
            if (!context.Graphics.CreateOrFindEmptyGroup(context.TransparentBackGroup, transparentBackId, out var group))
                return;

            Color colorToMask = DrawGraphObjectBase.GetDrawingColorForObject(graphicalObject, context,
                ColorManager.FromDelphiColor(underlineColor), context.DrawProperties.DocumentAreaColor);
            // Keeps the RGB of the masked color but replaces its alpha with
            // SchematicConstants.SemiTransparentAlpha.
            colorToMask = Color.FromArgb(SchematicConstants.SemiTransparentAlpha, colorToMask);
            // The pen width is the entry's line width plus a fixed 166666, so the underline is
            // wider than the line drawn over it.
            var penInfo = GetPenInfo(context, colorToMask, SchematicConstants.LineWidth[busEntry.GetState_LineWidth()] + 166666);
            TLocation location = busEntry.GetState_Location();
            TLocation corner = busEntry.GetState_Corner();
            DrawLine(context.CloneWithNewGroup(group), penInfo, location.X, location.Y, corner.X, corner.Y);
        }

        /// <summary>
        /// Draws one handle at the integer midpoint of location and corner. For example, (0,0) and
        /// (5,10) give (2,5).
        /// </summary>
        public override void DrawGraphicalHandles(DrawObjectInfo graphicalObject, Melnotro.Sch.Painter.ISchPainterContext context)
        {
            if (!(graphicalObject.DrawObj is ISchLine line))
                return;

            var handlesLocation = PrepareGraphicalHandlesLocation(line);
            BrushInfo graphicalHandleBrush = GetGraphicalHandleBrush(context, graphicalObject);
            PenInfo graphicalHandlePen = GetGraphicalHandlePen(context);
            var middle = new Point((handlesLocation.LocationStart.X + handlesLocation.LocationEnd.X) / 2,
                (handlesLocation.LocationStart.Y + handlesLocation.LocationEnd.Y) / 2);
            DrawGraphicalHandle(context, middle, graphicalHandleBrush, graphicalHandlePen);
        }

        private Handles PrepareGraphicalHandlesLocation(ISchLine line)
        {
            TLocation location = line.GetState_Location();
            TLocation corner = line.GetState_Corner();
            return new Handles
            {
                LocationStart = new Point(location.X, location.Y),
                LocationEnd = new Point(corner.X, corner.Y)
            };
        }

        /// <summary>
        /// Holds the line's two end points, taken from its location and corner.
        /// </summary>
        private struct Handles
        {
            public Point LocationStart;
            public Point LocationEnd;
        }
    }
}
