/*
 * Selects the object itself, when its id qualifies, together with its sub-items of spatial kinds
 * in the current part whose hide attribute is false. Disabled sub-items are then dropped, so
 * Calculate encloses only enabled, shown children.
 */
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;
using SchIterator=Melnotro.Sch.DataModel.EngineObjects.Iterator.SchIterator;
using SchDataIteratorFilterAbstract=Melnotro.Sch.DataModel.Iterator.Filters.SchDataIteratorFilterAbstract;
using SchDataIteratorFilterOrdinal=Melnotro.Sch.DataModel.Iterator.Filters.SchDataIteratorFilterOrdinal;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle
{
    public class BrAllEnabledChildren : BoundingRectangle
    {
        public BrAllEnabledChildren(IGraphicalObject graphicalObj) : base(graphicalObj)
        {
        }

        protected override void GetRelevantObjects(IGraphicalObject graphicalObj)
        {
            // The base call runs first: it clears the list and may add the object itself, and
            // children are appended after it.
            base.GetRelevantObjects(graphicalObj);
            var schIterator = new SchIterator(graphicalObj, TLookupDepth.EDEPTH_SUBITEM, 
                SchDataConsts.SpatialObjectSet);
            schIterator.AddFilter_CurrentPartPrimitives();
            schIterator.AddFilter(new SchDataIteratorFilterOrdinal(TObjectAttribute.EDOA_Hide, 
                SchDataIteratorFilterAbstract.BoolToInt(false)));
            foreach (var @object in schIterator)
            {
                var schObj = @object as IGraphicalObject;
                // Disabled state is checked here because the iterator filters only cover the
                // current part and the hide attribute.
                if (schObj != null && !schObj.GetState_Disabled())
                    RelevantObjects.Add(schObj);
            }
        }
    }
}
