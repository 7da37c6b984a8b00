/*
 * Works like BrAllEnabledChildren: it keeps sub-items in the current part that are not hidden and
 * not disabled. It also leaves out parameters, library parameters, pins, bus wires and components,
 * so the rectangle covers only the remaining drawn primitives.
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
    public class BrNoPinNoParameter : BoundingRectangle
    {
        /// <summary>
        /// The excluded kinds are removed from the spatial set once, in a static field shared by
        /// all instances.
        /// </summary>
        private static readonly TObjectSet filter = RtSchematicExt.CreateExcept(SchDataConsts.SpatialObjectSet, 
            new TObjectSet(TObjectId.ObjId_Schlibparameter,
            TObjectId.ObjId_SchPin, TObjectId.ObjId_SchParameter, TObjectId.ObjId_SchBus_Wire, 
            TObjectId.ObjId_SchComponent));
        public BrNoPinNoParameter(IGraphicalObject graphicalObj) : base(graphicalObj)
        {
        }

        protected override void GetRelevantObjects(IGraphicalObject graphicalObj)
        {
            base.GetRelevantObjects(graphicalObj);
            var schIterator = new SchIterator(graphicalObj, TLookupDepth.EDEPTH_SUBITEM, filter);
            schIterator.AddFilter_CurrentPartPrimitives();
            // Hidden objects are filtered by the iterator, while disabled ones are filtered in the
            // loop below.
            schIterator.AddFilter(new SchDataIteratorFilterOrdinal(TObjectAttribute.EDOA_Hide, 
                SchDataIteratorFilterAbstract.BoolToInt(false)));
            foreach (var @object in schIterator)
            {
                var schObj = @object as IGraphicalObject;
                // The cast guards against iterator items that are not graphical objects.
                if (schObj != null && !schObj.GetState_Disabled())
                    RelevantObjects.Add(schObj);
            }
        }
    }
}
