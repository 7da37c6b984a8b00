using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects.Harness
{
    /// <summary>
    /// Harness variant of a component.
    /// </summary>
    internal class SchDataHarnessComponent : SchDataComponent, Melnotro.Sch.Interfaces.Objects.Harness.ISchDataHarnessComponent
    {
        public SchDataHarnessComponent(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
        }

        /// <summary>
        /// Builds from an existing component; the base class does the copying.
        /// </summary>
        public SchDataHarnessComponent(SchDataComponent dataComponent) : base(dataComponent)
        {
        }
    }
}
