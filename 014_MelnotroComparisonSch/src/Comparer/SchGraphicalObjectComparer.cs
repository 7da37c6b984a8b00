/*
 * Adds location, color, area color and lock state to the properties of every graphical schematic
 * object, after those of the basic container.
 */
using Melnotro.Comparison.Contracts;
using rt_basic;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    internal abstract class SchGraphicalObjectComparer<TObj> : SchBasicContainerComparer<TObj>
        where TObj : ISch_GraphicalObject
    {
        public SchGraphicalObjectComparer(SchComparer schComparer)
            : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            // Location uses a dedicated LocationPropertyComparer fed with the TLocation converter,
            // rather than the generic registration used for the other properties.
            RegisterProperty(new LocationPropertyComparer<TObj>("Location", obj => obj.GetState_Location(),
                ConvertersProvider.GetConverter<TLocation>()));
            RegisterProperty<uint>("Color", obj => obj.GetState_Color());
            RegisterProperty<uint>("AreaColor", obj => obj.GetState_AreaColor());
            // "Locked" reads the graphical lock state.
            RegisterProperty<bool>("Locked", obj => obj.GetState_GraphicallyLocked());
        }
    }
}
