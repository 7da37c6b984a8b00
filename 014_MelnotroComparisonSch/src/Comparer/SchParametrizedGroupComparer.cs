/*
 * Abstract generic layer for parametrized groups. It adds no properties of its own and only
 * forwards registration to the graphical-object comparer.
 */
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    abstract class SchParametrizedGroupComparer<TObj>: SchGraphicalObjectComparer<TObj>  where TObj : ISch_ParametrizedGroup {
        public SchParametrizedGroupComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();
        }
    }
}
