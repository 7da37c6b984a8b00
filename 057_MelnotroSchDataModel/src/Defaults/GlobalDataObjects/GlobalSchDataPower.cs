/*
 * Data object for a global power-object template. IsGlobalObject returns true, and a
 * DefaultCrossRefHidden flag is held in a plain field. CopyFieldsTo passes the flag on after the
 * base fields only when the destination is also a GlobalSchDataPower, so a copy into a plain
 * SchDataPower loses it.
 */
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Defaults.GlobalDataObjects
{
    public class GlobalSchDataPower : SchDataPower
    {
        private bool defaultCrossRefHidden;

        public GlobalSchDataPower(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
        }

        public GlobalSchDataPower(SchDataPower dataPower) : base(dataPower)
        {
        }

        public override bool IsGlobalObject()
        {
            return true;
        }

        public void SetDefaultCrossRefHidden(bool value)
        {
            defaultCrossRefHidden = value;
        }

        public bool GetDefaultCrossRefHidden()
        {
            return defaultCrossRefHidden;
        }

        public override void CopyFieldsTo(RT_SchDataModel.ISchDataObject dataObject)
        {
            base.CopyFieldsTo(dataObject);

            if (dataObject is GlobalSchDataPower destinationObject)
            {
                destinationObject.SetDefaultCrossRefHidden(defaultCrossRefHidden);
            }
        }
    }
}
