using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Signal harness: a wire that carries a harness of grouped signals between harness
    /// connectors and ports.
    /// </summary>
    public class SchSignalHarness : SchWire
    {
        protected SchSignalHarness(SchDataSignalHarness dataObject)
            : base(dataObject)
        {
        }

        public static SchSignalHarness Create(SchDataSignalHarness dataObject)
        {
            var schSignalHarness = new SchSignalHarness(dataObject);
            schSignalHarness.Init();
            return schSignalHarness;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataSignalHarness);
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eSignalHarness;
        }
    }
}
