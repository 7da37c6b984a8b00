/*
 * Selects the object and all of its descendants of spatial kinds other than library parameters,
 * limited to the current part. Unlike the enabled and visible variants, it keeps hidden and
 * disabled objects.
 */
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;
using SchIterator=Melnotro.Sch.DataModel.EngineObjects.Iterator.SchIterator;
using RtSchematicExt=Melnotro.Sch.DataModel.Utils.RtSchematicExt;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle
{
    public class BrNoParameter : BoundingRectangle
    {
        /// <summary>
        /// Built once and shared by every instance of this type.
        /// </summary>
        private static readonly TObjectSet filter = RtSchematicExt.CreateExcept(SchDataConsts.SpatialObjectSet,
            new TObjectSet(TObjectId.ObjId_Schlibparameter));
        public BrNoParameter(IGraphicalObject graphicalObject) : base(graphicalObject)
        {
        }

        protected override void GetRelevantObjects(IGraphicalObject graphicalObject)
        {
            base.GetRelevantObjects(graphicalObject);
            // ALLDESCENDENTS walks the whole subtree, whereas most sibling variants stop at
            // sub-item depth.
            var schIterator = new SchIterator(graphicalObject, TLookupDepth.EDEPTH_ALLDESCENDENTS, filter);
            schIterator.AddFilter_CurrentPartPrimitives();
            foreach (var @object in schIterator)
            {
                var schObj = @object as IGraphicalObject;
                if (schObj != null)
                    RelevantObjects.Add(schObj);
            }
        }
    }
}
