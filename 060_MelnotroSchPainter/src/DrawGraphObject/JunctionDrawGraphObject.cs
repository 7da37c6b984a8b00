/*
 * Draws a junction dot as a filled circle with an outline of the same colour, sized by indexing
 * SchematicConstants.JunctionSize with the junction's size state.
 */
using System.Drawing;
using Melnotro.GeometryMaker;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
public class JunctionDrawGraphObject : DrawGraphObjectBase {
    public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context) {
        if (graphicalObject.DrawObj is not IJunction junction) {
            return;
        }

        var location = junction.GetState_Location();
        Color color = ColorManager.FromDelphiColor(junction.GetState_Color());

        BrushInfo brush = GetBrushInfo(context, color, true);
        PenInfo pen = GetPenInfo(context, color);

        var size = (int)SchematicConstants.JunctionSize[junction.GetState_Size()];

        // The circle is filled first and then outlined, both in the junction colour.
        FillCircle(context, brush, location.X, location.Y, size);
        DrawCircle(context, pen, location.X, location.Y, size);
    }
}
}
