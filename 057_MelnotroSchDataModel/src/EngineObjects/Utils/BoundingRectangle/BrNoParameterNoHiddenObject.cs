/*
 * After the base's collection, adds every descendant at any depth below the object that is
 * spatial, is not a library parameter, belongs to the current part and has its Hide attribute
 * false.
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
    /// Measures all visible descendants except library parameters, as BrNoParameter does without
    /// the hidden ones.
    /// </summary>
    public class BrNoParameterNoHiddenObject : BoundingRectangle
    {
        /// <summary>
        /// Static, so the except-set is built once for all instances rather than on every
        /// measurement.
        /// </summary>
        private static readonly TObjectSet filter = RtSchematicExt.CreateExcept(SchDataConsts.SpatialObjectSet,
            new TObjectSet(TObjectId.ObjId_Schlibparameter));

        public BrNoParameterNoHiddenObject(IGraphicalObject graphicalObj) : base(graphicalObj)
        {
        }

        protected override void GetRelevantObjects(IGraphicalObject graphicalObj)
        {
            base.GetRelevantObjects(graphicalObj);
            // ALLDESCENDENTS reaches grandchildren and deeper, unlike the SUBITEM walks, which
            // stop one level down.
            var schIterator = new SchIterator(graphicalObj, TLookupDepth.EDEPTH_ALLDESCENDENTS, filter);
            schIterator.AddFilter_CurrentPartPrimitives();
            schIterator.AddFilter(new SchDataIteratorFilterOrdinal(TObjectAttribute.EDOA_Hide,
                SchDataIteratorFilterAbstract.BoolToInt(false)));
            foreach (IGraphicalObject schchild in schIterator.GetObjects<IGraphicalObject>())
            {
                RelevantObjects.Add(schchild);
            }
        }
    }
}
