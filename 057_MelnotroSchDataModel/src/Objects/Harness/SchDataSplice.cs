/*
 * A label-based splice object that carries a style value; SetDefault resets the style to
 * eSOS_1x1mm, and CopyFieldsTo passes it to any splice target.
 */
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.Interfaces.Objects.Harness;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects.Harness
{
    public class SchDataSplice : SchDataLabel, ISchDataSplice
    {
        public SchDataSplice(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
        }

        /// <summary>
        /// Builds a splice from an existing power object through the base copy constructor. The
        /// style is not set here, so it keeps the field's default until SetDefault or SetStyle
        /// runs.
        /// </summary>
        public SchDataSplice(SchDataPower dataPower) : base(dataPower)
        {
        }

        private TSpliceObjectStyle style;

        public TSpliceObjectStyle GetStyle()
        {
            return style;
        }

        public void SetStyle(TSpliceObjectStyle value)
        {
            style = value;
        }

        public override void SetDefault(TUnitSystem argUnit)
        {
            base.SetDefault(argUnit);

            style = TSpliceObjectStyle.eSOS_1x1mm;
        }

        public override void CopyFieldsTo(RT_SchDataModel.ISchDataObject dataObject)
        {
            base.CopyFieldsTo(dataObject);

            if (!(dataObject is ISchDataSplice splice)) return;
            
            splice.SetStyle(style);
        }
    }
}
