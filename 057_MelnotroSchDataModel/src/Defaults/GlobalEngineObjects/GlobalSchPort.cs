/*
 * Engine object behind the port template. Create builds it around a fresh GlobalSchDataPort with a
 * null owner and the ePort id, then runs Init. DefaultCrossRefHidden is read from and written to
 * that data object regardless of the unit system passed in, and the DataObject cast yields null if
 * the data object is of another class.
 */
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.Defaults.GlobalDataObjects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Defaults.GlobalEngineObjects
{
    public class GlobalSchPort : SchPort
    {
        public new GlobalSchDataPort DataObject => GetDataObject() as GlobalSchDataPort;

        protected GlobalSchPort(GlobalSchDataPort dataObject) : base(dataObject)
        {
        }

        public new static GlobalSchPort Create()
        {
            var obj = new GlobalSchPort(new GlobalSchDataPort(null, TObjectId.ePort));
            obj.Init();
            return obj;
        }

        public override void SetState_DefaultCrossRefHidden(Rt_Schematic.TUnitSystem argUnitSystem, bool value)
        {
            DataObject.SetDefaultCrossRefHidden(value);
        }

        public override bool GetState_DefaultCrossRefHidden(Rt_Schematic.TUnitSystem argUnitSystem)
        {
            return DataObject.GetDefaultCrossRefHidden();
        }
    }
}
