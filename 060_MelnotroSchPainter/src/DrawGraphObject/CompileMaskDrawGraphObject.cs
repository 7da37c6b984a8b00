/*
 * Draws compile masks as collapsible rectangles on the schematic painter context. Nothing is drawn
 * without an owner document. The outline uses the mask's own colour and table line width, and the
 * fill uses its area colour with SemiTransparentAlpha applied. In metafile output that has a
 * transparent-back group, the fill goes into a separate group keyed by the object's
 * transparent-back id. The collapse button, when it has vertices, is outlined and filled with
 * colours blended from the mask colours and the button colour.
 */
using System.Drawing;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using rt_basic;
using RT_SafeInterfaceList;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class CompileMaskDrawGraphObject : CollapsibleRectangleDrawGraphObject
    {
        protected override void DrawNormal(ISchPainterContext context, DrawObjectInfo graphicalObject, ICollapsibleRectangle rect, System.Drawing.Color buttonColor)
        {
            if (context.DrawProperties.OwnerDocument == null)
            {
                return;
            }

            var verts = SetupVertexList(rect);
            var color = ColorManager.FromDelphiColor(rect.GetState_Color());
            var pen = GetPenInfo(context, color, SchematicConstants.LineWidth[rect.GetState_LineWidth()]);
            DrawPolygon(context, pen, verts);
            var baseFillColor = ColorManager.FromDelphiColor(rect.GetState_AreaColor());
            var fillColor = Color.FromArgb(SchematicConstants.SemiTransparentAlpha, baseFillColor);
            var brush = GetBrushInfo(context, fillColor);
            // When the transparent-back group already holds content, CreateOrFindEmptyGroup
            // returns false and the fill is not added again.
            if (context.Settings.IsMetaFile && context.TransparentBackGroup != null)
            {
                var id = graphicalObject.GetTransparentBackId(context);
                if (context.Graphics.CreateOrFindEmptyGroup(context.TransparentBackGroup, id, out var group))
                {
                    FillPolygon(context.CloneWithNewGroup(group), brush, verts);
                }
            }
            else
            {
                FillPolygon(context, brush, verts);
            }

            // An empty button vertex array ends drawing after the body, so the mask is drawn
            // without a button.
            var buttonVerts = SetupCollapseButtonVerticesArray(rect);
            if (buttonVerts.Length == 0)
            {
                return;
            }

            var buttonColorEx = GetDrawingColorForObject(graphicalObject, context, buttonColor);
            // The button outline blends the mask line colour with the button colour using factor
            // 0.2, and the fill blends the opaque area colour using 0.8.
            var buttonPen = GetPenInfo(context, ColorManager.ColorSplit(color, buttonColorEx, 0.2));
            var buttonBrush = GetBrushInfo(context, ColorManager.ColorSplit(baseFillColor, buttonColorEx, 0.8));
            DrawPolygon(context, buttonPen, buttonVerts);
            FillPolygon(context, buttonBrush, buttonVerts);
        }

        /// <summary>
        /// Non-mask objects are ignored. Masks pass the fixed CompileMaskCollapse colour as the
        /// button colour.
        /// </summary>
        public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            if (!(graphicalObject.DrawObj is ICompileMask mask))
            {
                return;
            }

            DrawNormal(context, graphicalObject, mask, ColorManager.CompileMaskCollapse);
        }
    }
}
