/*
 * Compares pies with the arc comparer's properties plus whether the pie is drawn solid.
 */
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    class SchPieComparer : SchArcComparer<ISch_Pie>
    {
        public SchPieComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            RegisterProperty("IsSolid", obj => obj.GetState_IsSolid());
        }
    }
}
