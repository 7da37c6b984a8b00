/*
 * Builds the kind filter once per instance from the caller's set. After the base's collection, it
 * adds every spatial child one level down in the current part whose kind passes that filter, with
 * no visibility check.
 */
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;
using SchIterator=Melnotro.Sch.DataModel.EngineObjects.Iterator.SchIterator;
using RtSchematicExt=Melnotro.Sch.DataModel.Utils.RtSchematicExt;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle
{
    /// <summary>
    /// Measures direct children of the current part whose kind is not in the given set, hidden
    /// and disabled ones included.
    /// </summary>
    public class BrExcludeObjectSet : BoundingRectangle
    {
        private readonly TObjectSet filter;

        public BrExcludeObjectSet(IGraphicalObject graphicalObj, TObjectSet objectSet) : base(graphicalObj)
        {
            // Removes the caller's kinds from the spatial set, so only the spatial kinds not
            // listed are iterated.
            filter = RtSchematicExt.CreateExcept(SchDataConsts.SpatialObjectSet, objectSet);
        }

        protected override void GetRelevantObjects(IGraphicalObject graphicalObj)
        {
            base.GetRelevantObjects(graphicalObj);
            var schIterator = new SchIterator(graphicalObj, TLookupDepth.EDEPTH_SUBITEM, filter);
            schIterator.AddFilter_CurrentPartPrimitives();
            foreach (IGraphicalObject schchild in schIterator.GetObjects<IGraphicalObject>())
            {
                RelevantObjects.Add(schchild);
            }
        }
    }
}
