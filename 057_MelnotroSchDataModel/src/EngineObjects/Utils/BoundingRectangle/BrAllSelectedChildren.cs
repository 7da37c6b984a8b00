/*
 * Fills RelevantObjects for the bounding-rectangle base. After the base's own collection, it walks
 * only one level below the object, keeps spatial kinds of the current part, and adds those that
 * are selected.
 */
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;
using SchIterator=Melnotro.Sch.DataModel.EngineObjects.Iterator.SchIterator;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle
{
    /// <summary>
    /// Measures direct, selected spatial children of the current part, plus the object itself.
    /// </summary>
    public class BrAllSelectedChildren : BoundingRectangle
    {
        public BrAllSelectedChildren(IGraphicalObject graphicalObj) : base(graphicalObj)
        {
        }

        protected override void GetRelevantObjects(IGraphicalObject graphicalObj)
        {
            base.GetRelevantObjects(graphicalObj);
            var schIterator = new SchIterator(graphicalObj, TLookupDepth.EDEPTH_SUBITEM,
                SchDataConsts.SpatialObjectSet);
            schIterator.AddFilter_CurrentPartPrimitives();
            foreach (var @object in schIterator)
            {
                var schObj = @object as IGraphicalObject;
                // Skips items that are not graphical objects and children that are not selected;
                // hidden or disabled children still count if selected.
                if (schObj != null && schObj.GetState_Selection())
                    RelevantObjects.Add(schObj);
            }
        }
    }
}
