using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Short slanted line joining a wire to a bus; a line with its own type id.
    /// </summary>
    public class SchBusEntry : SchLine, ISch_BusEntry, IBusEntry
    {
        protected SchBusEntry(SchDataBusEntry dataObject)
            : base(dataObject)
        {
        }

        public static SchBusEntry Create(SchDataBusEntry dataObject)
        {
            var schBusEntry = new SchBusEntry(dataObject);
            schBusEntry.Init();
            return schBusEntry;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataBusEntry);
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eBusEntry;
        }
    }
}
