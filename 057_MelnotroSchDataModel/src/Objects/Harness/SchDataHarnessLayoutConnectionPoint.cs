/*
 * A label-based connection point for harness layouts that adds a style value. Its colour is set
 * from the port border preference both on construction and when defaults are applied. Its style
 * passes through CopyFieldsTo to any target that implements the connection point interface.
 */
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.Interfaces.Objects.Harness;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects.Harness
{
    internal class SchDataHarnessLayoutConnectionPoint : SchDataLabel, ISchDataHarnessLayoutConnectionPoint
    {
        private THarnessLayoutConnectionPointStyle style;

        public SchDataHarnessLayoutConnectionPoint(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
            SetColor(SchDataColorPreferences.Instance.GetPortBorder());
        }

        public THarnessLayoutConnectionPointStyle GetStyle()
        {
            return style;
        }

        public void SetStyle(THarnessLayoutConnectionPointStyle value)
        {
            style = value;
        }

        public override void SetDefault(TUnitSystem argUnit)
        {
            base.SetDefault(argUnit);

            // The port border colour is reapplied after base.SetDefault, so it remains the final
            // colour whatever the base defaults set.
            style = THarnessLayoutConnectionPointStyle.eHLCP_1dot5X1mm;
            SetColor(SchDataColorPreferences.Instance.GetPortBorder());
        }

        public override void CopyFieldsTo(RT_SchDataModel.ISchDataObject dataObject)
        {
            base.CopyFieldsTo(dataObject);

            if (!(dataObject is ISchDataHarnessLayoutConnectionPoint point)) return;

            point.SetStyle(style);
        }
    }
}
