/*
 * After the base's collection, walks every depth below the object over the spatial kinds of the
 * current part and adds each descendant whose Hide attribute is false.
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
    /// Measures the object plus every visible descendant of the current part, the area painting
    /// it covers.
    /// </summary>
    public class BrPainting : BoundingRectangle
    {
        public BrPainting(IGraphicalObject graphicalObj) : base(graphicalObj)
        {
        }

        protected override void GetRelevantObjects(IGraphicalObject graphicalObj)
        {
            base.GetRelevantObjects(graphicalObj);
            var schIterator = new SchIterator(graphicalObj, TLookupDepth.EDEPTH_ALLDESCENDENTS,
                SchDataConsts.SpatialObjectSet);
            schIterator.AddFilter_CurrentPartPrimitives();
            // Disabled descendants are kept; only the Hide attribute screens them.
            schIterator.AddFilter(new SchDataIteratorFilterOrdinal(TObjectAttribute.EDOA_Hide,
                SchDataIteratorFilterAbstract.BoolToInt(false)));
            foreach (IGraphicalObject schchild in schIterator.GetObjects<IGraphicalObject>())
            {
                RelevantObjects.Add(schchild);
            }
        }
    }
}
