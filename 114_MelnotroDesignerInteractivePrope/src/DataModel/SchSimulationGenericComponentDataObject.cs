using Melnotro.Designer.InteractiveProperties.Common;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Property-panel view of a component whose "SimulationGenericComponent" parameter is "True";
    /// the factory looks it up at the component's id plus the simulation offset.
    /// </summary>
    public class SchSimulationGenericComponentDataObject : SchComponentDataObject
    {
        public SchSimulationGenericComponentDataObject() { }

        public SchSimulationGenericComponentDataObject(object parentObject, IEdpDataObjectHelper dataObjectHelper)
            : base(parentObject, dataObjectHelper)
        {
        }

        public override int ObjectId => (int)TObjectId.eSchComponent + ObjectIdOffsets.SchSimulationGenericComponents;
    }
}
