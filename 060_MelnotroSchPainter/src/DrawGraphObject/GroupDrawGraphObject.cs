/*
 * Draws a container object into its own geometry group, found by the object's unique identifier,
 * and then draws its first-level spatial children into that same group. Subclasses control this
 * through NeedDrawObjects, which defaults to true, and NeedDrawObjectVariants, which defaults to
 * false.
 */
namespace Melnotro.Sch.Painter.DrawGraphObject;

using Melnotro;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter;
using Melnotro.Sch.Painter.Extensions;
using Rt_Schematic;
using SCHInterfaces;

public class GroupDrawGraphObject : DrawGraphObjectBase {
    protected virtual bool NeedDrawObjects(DrawObjectInfo grafObject) {
        return true;
    }

    protected virtual bool NeedDrawObjectVariants(DrawObjectInfo grafObject, ISchPainterContext context) {
        return false;
    }

    public override void Draw(DrawObjectInfo grafObject, ISchPainterContext context, bool allowHandles, bool allowGuideLines, bool ignoreEnableDraw) {
        IGeometryGroupContext groupEntry;

        string id = grafObject.GetUniqueIdentifier(context);
        // With variants, the group is created or reused unconditionally. Otherwise
        // CreateOrFindEmptyGroup must return true, or the whole object, children included, is
        // skipped.
        if (NeedDrawObjectVariants(grafObject, context)) {
            groupEntry = context.Graphics.CreateOrFindGroup(context.DrawGroup, id);
        } else {
            if (!context.Graphics.CreateOrFindEmptyGroup(context.DrawGroup, id, out groupEntry)) {
                return;
            }
        }

        // The cloned context sends the object's own drawing and every child's drawing into
        // groupEntry instead of the caller's group.
        var groupContext = context.CloneWithNewGroup(groupEntry);
        base.Draw(grafObject, groupContext, allowHandles, allowGuideLines, ignoreEnableDraw);

        if (!NeedDrawObjects(grafObject)) {
            return;
        }

        if (grafObject.DrawObj is not ISch_BasicContainer basicContainer)
        {
            return;
        }

        // Only first-level children in SpatialObjectsSet are visited here. Each is passed the same
        // handle, guide-line and enable flags as the parent.
        IterateContainer(basicContainer, x => {
            Export_ToScreen_Show(groupContext, DrawObjectInfo.GetObjectInfo(context, x as IGraphicalObject), allowHandles, allowGuideLines, ignoreEnableDraw);
        }, SchematicConstants.SpatialObjectsSet, TIterationDepth.eIterateFirstLevel);
    }
}
