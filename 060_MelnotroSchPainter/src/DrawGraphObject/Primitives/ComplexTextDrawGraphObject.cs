using System.Drawing;
using Melnotro.Sch.Painter.Extensions;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject.Primitives
{
    /// <summary>
    /// A text that belongs to an owner (a parameter, a designator): its guide lines are the label's
    /// box and a line from the text's nearest corner to its owner.
    /// </summary>
    public class ComplexTextDrawGraphObject : LabelDrawGraphObject
    {
        public override void DrawGuideLines(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            base.DrawGuideLines(graphicalObject, context);
            if (GetClosestCorners(graphicalObject, context, out Point location1, out Point location2))
                DrawLine(context, GetGuideLinePenInfo(context, graphicalObject), location1.X, location1.Y, location2.X, location2.Y);
        }

        /// <summary>
        /// The nearest pair of corners of the text and of its graphical owner; false without an owner.
        /// </summary>
        protected virtual bool GetClosestCorners(DrawObjectInfo graphicalObject, ISchPainterContext context, out Point location1, out Point location2)
        {
            location1 = location2 = Point.Empty;
            if (!(graphicalObject.DrawObj.GetState_Container() is IGraphicalObject owner))
                return false;
            Utils.GetClosestCorners(graphicalObject.NonAccessibleChildrenBounds, DrawObjectInfo.GetObjectInfo(context, owner).NonAccessibleChildrenBounds, out location1, out location2);
            return true;
        }
    }
}
