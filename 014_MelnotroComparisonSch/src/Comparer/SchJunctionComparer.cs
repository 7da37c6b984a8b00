/*
 * Compares junctions with the graphical-object comparer's properties plus the junction size.
 */
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    class SchJunctionComparer : SchGraphicalObjectComparer<ISch_Junction>
    {
        public SchJunctionComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            // Size is read straight from the object's state value, with no conversion.
            RegisterProperty("Size", obj => obj.GetState_Size());
        }
    }
}
