/*
 * Engine object for the cross-sheet connector template that Defaults builds. Create pairs it with
 * a new GlobalSchDataCrossSheetConnector that has no owner, and calls Init only after
 * construction. The DefaultCrossRefHidden accessors ignore the unit-system argument and go
 * straight to the data object's field; Defaults keeps English and Metric apart by holding separate
 * instances.
 */
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.Defaults.GlobalDataObjects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Defaults.GlobalEngineObjects
{
    internal class GlobalSchCrossSheetConnector : SchCrossSheetConnector
    {
        public new GlobalSchDataCrossSheetConnector DataObject => GetDataObject() as GlobalSchDataCrossSheetConnector;

        protected GlobalSchCrossSheetConnector(GlobalSchDataCrossSheetConnector dataObject) : base(dataObject)
        {
        }

        public new static GlobalSchCrossSheetConnector Create()
        {
            var obj = new GlobalSchCrossSheetConnector(new GlobalSchDataCrossSheetConnector(null, TObjectId.eCrossSheetConnector));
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
