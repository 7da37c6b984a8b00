/*
 * Data object for the global cross-sheet connector template. It reports itself as global and keeps
 * a DefaultCrossRefHidden flag in a plain field, which GlobalSchCrossSheetConnector reads and
 * writes. CopyFieldsTo copies the base fields and then the flag, but only when the target is also
 * a GlobalSchDataCrossSheetConnector; a copy into an ordinary data object drops the flag.
 */
using RT_SchDataModel;
using Rt_Schematic;
using Melnotro.Sch.DataModel.Objects;

namespace Melnotro.Sch.DataModel.Defaults.GlobalDataObjects
{
    public class GlobalSchDataCrossSheetConnector : SchDataCrossSheetConnector
    {
        private bool defaultCrossRefHidden;

        public GlobalSchDataCrossSheetConnector(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
        }

        public GlobalSchDataCrossSheetConnector(SchDataCrossSheetConnector dataPort) : base(dataPort)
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

            if (dataObject is GlobalSchDataCrossSheetConnector destinationObject)
            {
                destinationObject.SetDefaultCrossRefHidden(defaultCrossRefHidden);
            }
        }
    }
}
