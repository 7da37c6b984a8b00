/*
 * After the base's collection, adds the direct spatial children of the current part other than
 * templates, then leaves out any parameter whose own hidden flag is set.
 */
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;
using SchIterator=Melnotro.Sch.DataModel.EngineObjects.Iterator.SchIterator;
using RtSchematicExt=Melnotro.Sch.DataModel.Utils.RtSchematicExt;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.BoundingRectangle
{
    /// <summary>
    /// Measures direct children of the current part other than the template, leaving out
    /// parameters that are hidden.
    /// </summary>
    public class BrNoTemplateNoHiddenParameter : BoundingRectangle
    {
        /// <summary>
        /// Static, so the set without templates is built once and shared by every instance.
        /// </summary>
        private static readonly TObjectSet filter = RtSchematicExt.CreateExcept(SchDataConsts.SpatialObjectSet,
            new TObjectSet(TObjectId.eTemplate));

        public BrNoTemplateNoHiddenParameter(IGraphicalObject graphicalObj) : base(graphicalObj)
        {
        }

        protected override void GetRelevantObjects(IGraphicalObject graphicalObj)
        {
            base.GetRelevantObjects(graphicalObj);
            var schIterator = new SchIterator(graphicalObj, TLookupDepth.EDEPTH_SUBITEM, filter);
            schIterator.AddFilter_CurrentPartPrimitives();
            foreach (IGraphicalObject schchild in schIterator.GetObjects<IGraphicalObject>())
            {
                // Hidden is read from the parameter itself, not through a Hide attribute filter,
                // so hidden objects of other kinds are still measured.
                if (schchild is ISchParameter parameter && parameter.GetState_IsHidden())
                    continue;
                RelevantObjects.Add(schchild);
            }
        }
    }
}
