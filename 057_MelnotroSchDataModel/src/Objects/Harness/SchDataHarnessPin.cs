/*
 * A harness pin that inherits everything from SchDataPin and adds only the harness pin interface.
 */
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects.Harness
{
    public class SchDataHarnessPin : SchDataPin, Melnotro.Sch.Interfaces.Objects.Harness.ISchDataHarnessPin
    {
        public SchDataHarnessPin(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
        }
    }
}
