using Melnotro.Sch.Interfaces.Objects;

namespace Melnotro.Sch.Validation.Checks.Components
{
    public partial class MissingModelCheck
    {
        /// <summary>
        /// The footprint model of a component is its current implementation of the PCB library kind.
        /// </summary>
        private static bool HasFootprintModel(ISchDataComponent schData)
        {
            return schData.GetCurrentImplementation("PCBLIB") != null;
        }
    }
}
