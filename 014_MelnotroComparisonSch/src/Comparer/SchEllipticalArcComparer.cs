/*
 * Compares elliptical arcs with everything the arc comparer checks, plus the secondary radius.
 */
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    internal class SchEllipticalArcComparer : SchArcComparer<ISch_EllipticalArc>
    {
        public SchEllipticalArcComparer(SchComparer schComparer)
            : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            RegisterProperty<int>("SecondaryRadius", obj => obj.GetState_SecondaryRadius());
        }
    }
}
