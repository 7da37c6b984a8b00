using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Bus: a wire that carries several signals; only the type id and the data object differ.
    /// </summary>
    public class SchBus : SchWire, ISch_Bus
    {
        protected SchBus(SchDataBus dataObject)
            : base(dataObject)
        {
        }

        public static SchBus Create(SchDataBus dataObject)
        {
            var schBus = new SchBus(dataObject);
            schBus.Init();
            return schBus;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataBus);
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eBus;
        }

        public override bool IsBusObject()
        {
            return true;
        }
    }
}
