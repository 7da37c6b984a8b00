/*
 * A harness wire that reuses SchDataWire unchanged and differs from it only in the harness wire
 * interface it implements.
 */
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Interfaces.Objects.Harness;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects.Harness
{
    internal class SchDataHarnessWire : SchDataWire, ISchDataHarnessWire
    {
        public SchDataHarnessWire(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
        }
    }
}
