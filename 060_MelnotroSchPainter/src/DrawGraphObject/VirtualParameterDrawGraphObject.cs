/*
 * Draws a virtual parameter by iterating its spatial child objects and showing each one through
 * the shared export-to-screen path. Nothing is drawn when the output is a metafile or when the
 * object is not an ISchVirtualParameter.
 */
using System;
using Basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class VirtualParameterDrawGraphObject : DrawGraphObjectBase
    {
        public override void DoDraw(
            DrawObjectInfo graphicalObject,
            Melnotro.Sch.Painter.ISchPainterContext context)
        {
            if (context.Settings.IsMetaFile)
                return;

            if (!(graphicalObject.DrawObj is ISchVirtualParameter virtualParameter))
                return;

            // Each child is looked up as a DrawObjectInfo in the current context, then shown with
            // all four flags false and a null final argument.
            Action<ISch_BasicContainer> action = delegate(ISch_BasicContainer x)
            {
                var drawObject = DrawObjectInfo.GetObjectInfo(context, x as IGraphicalObject);
                DrawGraphObjectBase.Export_ToScreen_Show(
                    context,
                    drawObject,
                    false,
                    false,
                    false,
                    false,
                    null);
            };

            DrawGraphObjectBase.IterateContainer(
                virtualParameter as ISch_BasicContainer,
                action,
                SchematicConstants.SpatialObjectsSet,
                TIterationDepth.eFoundProperChild,
                false);
        }
    }
}
