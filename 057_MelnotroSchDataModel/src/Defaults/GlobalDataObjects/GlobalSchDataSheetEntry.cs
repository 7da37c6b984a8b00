/*
 * Global sheet-entry data object used by GlobalSchSheetEntry. It marks itself as global and keeps
 * a DefaultCrossRefHidden flag that the base sheet-entry data does not have. CopyFieldsTo first
 * copies the base fields and then adds the flag, but only for a GlobalSchDataSheetEntry target.
 */
using Melnotro.Sch.DataModel.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Defaults.GlobalDataObjects
{
    public class GlobalSchDataSheetEntry : SchDataSheetEntry
    {
        private bool defaultCrossRefHidden;

        public GlobalSchDataSheetEntry(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
        }

        public GlobalSchDataSheetEntry(SchDataSheetEntry dataPort) : base(dataPort)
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

        public override void CopyFieldsTo(ISchDataObject dataObject)
        {
            base.CopyFieldsTo(dataObject);

            if (dataObject is GlobalSchDataSheetEntry destinationObject)
            {
                destinationObject.SetDefaultCrossRefHidden(defaultCrossRefHidden);
            }
        }
    }
}
