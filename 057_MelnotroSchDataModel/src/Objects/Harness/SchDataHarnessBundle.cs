/*
 * A harness bundle that takes all of its wire data and behaviour from SchDataWire and adds nothing
 * of its own.
 */
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects.Harness
{
    internal class SchDataHarnessBundle : SchDataWire, Melnotro.Sch.Interfaces.Objects.Harness.ISchDataHarnessBundle
    {
        public SchDataHarnessBundle(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
        }
    }
}
