/*
 * After the base's collection, adds the direct spatial children of the current part that are not
 * parameter sets or complex text objects, are not hidden and are not disabled.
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
    /// Measures direct, visible, enabled children other than parameter sets and complex text
    /// objects; pins count.
    /// </summary>
    public class BrVisibleChildrenNoParameter : BoundingRectangle
    {
        /// <summary>
        /// Two nested CreateExcept calls: parameter sets come out of the spatial set first, then
        /// every kind in ComplexTextObjectSet. The field is static, so it is built once.
        /// </summary>
        private static readonly TObjectSet filter =
            RtSchematicExt.CreateExcept(
                RtSchematicExt.CreateExcept(SchDataConsts.SpatialObjectSet,
                    new TObjectSet(TObjectId.ObjId_SchParameterSet)
                ), SchDataConsts.ComplexTextObjectSet);

        public BrVisibleChildrenNoParameter(IGraphicalObject graphicalObj) : base(graphicalObj)
        {
        }

        protected override void GetRelevantObjects(IGraphicalObject graphicalObj)
        {
            base.GetRelevantObjects(graphicalObj);
            var schIterator = new SchIterator(graphicalObj, TLookupDepth.EDEPTH_SUBITEM, filter);
            schIterator.AddFilter_CurrentPartPrimitives();
            schIterator.AddFilter(new SchDataIteratorFilterOrdinal(TObjectAttribute.EDOA_Hide,
                SchDataIteratorFilterAbstract.BoolToInt(false)));
            foreach (var @object in schIterator)
            {
                var schObj = @object as IGraphicalObject;
                // Disabled children are dropped here because the iterator filters only by kind,
                // part and Hide.
                if (schObj != null && !schObj.GetState_Disabled())
                    RelevantObjects.Add(schObj);
            }
        }
    }
}
