/*
 * Compares harness connectors by line width, primary connection position, type visibility and
 * harness type, in addition to the rectangular group properties, and accepts all their contained
 * objects.
 */
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    internal class SchHarnessConnectorComparer : SchRectangularGroupComparer<ISch_HarnessConnector>
    {
        public SchHarnessConnectorComparer(SchComparer schComparer)
            : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            // The base registrations stay in place, and these four properties are added after
            // them.
            RegisterProperty<TSize>("LineWidth", obj => obj.GetState_LineWidth());
            RegisterProperty<int>("PrimaryConnectionPosition", obj => obj.GetState_PrimaryConnectionPosition());
            RegisterProperty<bool>("HideHarnessConnectorType", obj => obj.GetState_HideHarnessConnectorType());
            RegisterProperty<string>("HarnessType", obj => obj.GetState_HarnessType());
        }


        protected override bool AcceptContainedObjectToCompare(ISch_BasicContainer obj)
        {
            // No contained object is filtered out, whatever its type.
            return true;
        }
    }
}
