/*
 * Fills RelevantObjects in two passes. One level below the object it finds the selected spatial
 * children of the current part, and for each of these a second iterator walks all descendants
 * whose Hide attribute is false.
 */
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;
using SchIterator=Melnotro.Sch.DataModel.EngineObjects.Iterator.SchIterator;
using SchDataIteratorFilterAbstract=Melnotro.Sch.DataModel.Iterator.Filters.SchDataIteratorFilterAbstract;
using SchDataIteratorFilterOrdinal=Melnotro.Sch.DataModel.Iterator.Filters.SchDataIteratorFilterOrdinal;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle
{
    /// <summary>
    /// Measures the selected direct children of the current part together with all their visible
    /// descendants, the area a repaint of the selection covers.
    /// </summary>
    public class BrAllSelectedObjectsAndTheirChildrenForPainting : BoundingRectangle
    {
        public BrAllSelectedObjectsAndTheirChildrenForPainting(IGraphicalObject graphicalObj) : base(graphicalObj)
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
                // The outer iterator has no Hide filter, so a selected child is added even when
                // hidden; only its descendants are screened for Hide.
                if (schObj == null || !schObj.GetState_Selection())
                    continue;
                RelevantObjects.Add(schObj);
                // The children of a selected object are painted with it.
                var childIterator = new SchIterator(schObj, TLookupDepth.EDEPTH_ALLDESCENDENTS,
                    SchDataConsts.SpatialObjectSet);
                childIterator.AddFilter(new SchDataIteratorFilterOrdinal(TObjectAttribute.EDOA_Hide,
                    SchDataIteratorFilterAbstract.BoolToInt(false)));
                foreach (IGraphicalObject child in childIterator.GetObjects<IGraphicalObject>())
                {
                    RelevantObjects.Add(child);
                }
            }
        }
    }
}
