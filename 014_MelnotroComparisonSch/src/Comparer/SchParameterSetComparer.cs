/*
 * Compares parameter sets with the parametrized-group properties plus orientation (registered as
 * Rotation), style and name. The class stays generic, so it applies to any ISch_ParameterSet
 * subtype.
 */
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    class SchParameterSetComparer<TObj> : SchParametrizedGroupComparer<TObj> where TObj : ISch_ParameterSet
    {
        public SchParameterSetComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            RegisterProperty("Rotation", obj => obj.GetState_Orientation());
            RegisterProperty("Style", obj => obj.GetState_Style());
            RegisterProperty("Name", obj => obj.GetState_Name());
        }
    }
}
