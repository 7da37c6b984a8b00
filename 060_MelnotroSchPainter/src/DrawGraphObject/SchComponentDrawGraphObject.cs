using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    /// <summary>
    /// Draws a component as a group of only the primitives of its current part.
    /// </summary>
    public class SchComponentDrawGraphObject : ParametrizedGroupDrawGraphObject
    {
        /// <summary>
        /// The group's own pass would draw every part's primitives; DoDraw draws the children.
        /// </summary>
        protected override bool NeedDrawObjects(DrawObjectInfo grafObject)
        {
            return false;
        }

        public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            IterateContainer(graphicalObject.DrawObj as ISch_BasicContainer,
                x => Export_ToScreen_Show(context, DrawObjectInfo.GetObjectInfo(context, x as IGraphicalObject), false, false),
                SchematicConstants.SpatialObjectsSet, TIterationDepth.eIterateFirstLevel, true);
        }
    }
}
