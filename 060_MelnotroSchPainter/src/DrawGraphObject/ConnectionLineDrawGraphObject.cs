/*
 * Draws connection lines as a shadowed line with shaped handles at both ends. The shadow is the
 * same line offset by 200000 on both axes. Its colour blends the line colour with ShadowBase, is
 * adjusted against the document background and then gets SemiTransparentAlpha. Inferred lines stop
 * after the line. Other lines get a handle at each end chosen by node type: a diamond for point
 * nodes, a circle for either method type, and nothing for any other type.
 */
using System.Drawing;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class ConnectionLineDrawGraphObject : LineDrawGraphObject
    {
        /// <summary>
        /// Diamond vertices sit at size from the centre: left, top, right and bottom. For example,
        /// at (0,0) they are (-400000,0), (0,-400000), (400000,0) and (0,400000). The shadow copy
        /// is shifted by 200000 and drawn first so the main diamond covers it.
        /// </summary>
        private void DrawHandleDiamondShadowed(ISchPainterContext context, int x, int y, BrushInfo brush, BrushInfo shadowBrush, PenInfo pen, PenInfo shadowPen)
        {
            int size = 400000;
            int shadow = 200000;
            Point[] vertex = new Point[4];

            vertex[0] = new Point(x - size + shadow, y + shadow);
            vertex[1] = new Point(x + shadow, y - size + shadow);
            vertex[2] = new Point(x + size + shadow, y + shadow);
            vertex[3] = new Point(x + shadow, y + size + shadow);

            FillPolygon(context, shadowBrush, vertex);
            DrawPolygon(context, shadowPen, vertex);

            vertex[0] = new Point(x - size, y);
            vertex[1] = new Point(x, y - size);
            vertex[2] = new Point(x + size, y);
            vertex[3] = new Point(x, y + size);

            FillPolygon(context, brush, vertex);
            DrawPolygon(context, pen, vertex);
        }

        /// <summary>
        /// The shadow ellipse is drawn first at a 200000 offset, and then the main ellipse covers
        /// it. size is used as both width and height.
        /// </summary>
        private void DrawHandleCircleShadowed(ISchPainterContext context, int x, int y, BrushInfo brush, BrushInfo shadowBrush, PenInfo pen, PenInfo shadowPen)
        {
            int size = 500000;
            int shadow = 200000;
            FillEllipse(context, shadowBrush, x + shadow, y + shadow, size, size);
            DrawEllipse(context, shadowPen, x + shadow, y + shadow, size, size);
            FillEllipse(context, brush, x, y, size, size);
            DrawEllipse(context, pen, x, y, size, size);
        }

        public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            if (!(graphicalObject.DrawObj is IConnectionLine connectionLine))
            {
                return;
            }

            // Nothing is drawn without an owner document, not even the line.
            if (context.DrawProperties.OwnerDocument == null)
            {
                return;
            }

            Point startPoint = connectionLine.GetState_Location().ToPoint();
            Point endPoint = connectionLine.GetState_Corner().ToPoint();
            Color backgroundColor = context.DrawProperties.DocumentAreaColor;

            Color color = ColorManager.FromDelphiColor(connectionLine.GetState_Color());
            // ColorSplit with factor 0.8 mixes the line colour with ShadowBase. ModifyColor then
            // adjusts that result with 75 against the document background colour.
            Color shadowColor = ColorManager.ModifyColor(75, ColorManager.ColorSplit(color, ColorManager.ShadowBase, 0.8), backgroundColor);
            shadowColor = Color.FromArgb(SchematicConstants.SemiTransparentAlpha, shadowColor);

            DashStyleInfo lineStyle = SchematicConstants.LineStyle[connectionLine.GetState_LineStyle()];

            // Draw shadow
            PenInfo shadowPen = GetPenInfo(context, shadowColor, 0, lineStyle);
            // Same offset as the handle shadows, so line and handle shadows line up.
            int offset = 200000;
            DrawLine(context, shadowPen, startPoint.X + offset, startPoint.Y + offset, endPoint.X + offset, endPoint.Y + offset);

            // Draw line
            PenInfo pen = GetPenInfo(context, color, 0, lineStyle);
            DrawLine(context, pen, startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);

            // Inferred lines keep their line and shadow but get no handles.
            if (connectionLine.GetState_IsInferred())
            {
                return;
            }

            // Draw handles
            BrushInfo handleBrush = GetBrushInfo(context, color);
            BrushInfo shadowBrush = GetBrushInfo(context, shadowColor);
            PenInfo handlePen = GetPenInfo(context, ColorManager.HandleBorder);

            // ECNT_METHOD_1 and ECNT_METHOD_2 produce the same circle; any other start type draws
            // no handle.
            TConnectionNodeType startNodeType = connectionLine.GetState_ConnectionType_Start();
            if (startNodeType == TConnectionNodeType.ECNT_POINT)
            {
                DrawHandleDiamondShadowed(context, startPoint.X, startPoint.Y, handleBrush, shadowBrush, handlePen, shadowPen);
            }
            else if (startNodeType == TConnectionNodeType.ECNT_METHOD_1)
            {
                DrawHandleCircleShadowed(context, startPoint.X, startPoint.Y, handleBrush, shadowBrush, handlePen, shadowPen);
            }
            else if (startNodeType == TConnectionNodeType.ECNT_METHOD_2)
            {
                DrawHandleCircleShadowed(context, startPoint.X, startPoint.Y, handleBrush, shadowBrush, handlePen, shadowPen);
            }

            // The end point follows the same rule as the start point.
            TConnectionNodeType endNodeType = connectionLine.GetState_ConnectionType_End();
            if (endNodeType == TConnectionNodeType.ECNT_POINT)
            {
                DrawHandleDiamondShadowed(context, endPoint.X, endPoint.Y, handleBrush, shadowBrush, handlePen, shadowPen);
            }
            else if (endNodeType == TConnectionNodeType.ECNT_METHOD_1)
            {
                DrawHandleCircleShadowed(context, endPoint.X, endPoint.Y, handleBrush, shadowBrush, handlePen, shadowPen);
            }
            else if (endNodeType == TConnectionNodeType.ECNT_METHOD_2)
            {
                DrawHandleCircleShadowed(context, endPoint.X, endPoint.Y, handleBrush, shadowBrush, handlePen, shadowPen);
            }
        }
    }
}
