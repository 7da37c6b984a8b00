/*
 * Uses the same per-instance kind filter as BrExcludeObjectSet but screens twice more. The
 * iterator drops children whose Hide attribute is true, and the loop drops those that report
 * GetState_Disabled, leaving visible, enabled children one level down in the current part.
 */
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;
using SchIterator=Melnotro.Sch.DataModel.EngineObjects.Iterator.SchIterator;
using SchDataIteratorFilterAbstract=Melnotro.Sch.DataModel.Iterator.Filters.SchDataIteratorFilterAbstract;
using SchDataIteratorFilterOrdinal=Melnotro.Sch.DataModel.Iterator.Filters.SchDataIteratorFilterOrdinal;
using RtSchematicExt=Melnotro.Sch.DataModel.Utils.RtSchematicExt;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle
{
    /// <summary>
    /// Measures direct, visible, enabled children of the current part whose kind is not in the
    /// given set.
    /// </summary>
    public class BrExcludeObjectSetAndHiddenObjects : BoundingRectangle
    {
        private readonly TObjectSet filter;

        public BrExcludeObjectSetAndHiddenObjects(IGraphicalObject graphicalObj, TObjectSet objectSet) : base(graphicalObj)
        {
            filter = RtSchematicExt.CreateExcept(SchDataConsts.SpatialObjectSet, objectSet);
        }

        protected override void GetRelevantObjects(IGraphicalObject graphicalObj)
        {
            base.GetRelevantObjects(graphicalObj);
            var schIterator = new SchIterator(graphicalObj, TLookupDepth.EDEPTH_SUBITEM, filter);
            schIterator.AddFilter_CurrentPartPrimitives();
            // Hidden children are dropped by the iterator itself, before the loop sees them.
            schIterator.AddFilter(new SchDataIteratorFilterOrdinal(TObjectAttribute.EDOA_Hide,
                SchDataIteratorFilterAbstract.BoolToInt(false)));
            foreach (var @object in schIterator)
            {
                var schObj = @object as IGraphicalObject;
                // Disabled is a state read from the object, not an iterator attribute, so it is
                // checked here; items that are not graphical objects are skipped as well.
                if (schObj != null && !schObj.GetState_Disabled())
                    RelevantObjects.Add(schObj);
            }
        }
    }
}
