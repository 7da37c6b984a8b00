/*
 * A harness layout label whose defaults set its text to the resource string held in DefaultText,
 * which is read once when the type is initialised.
 */
using Melnotro.Sch.Interfaces.Objects.Harness;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects.Harness
{
    public class SchDataHarnessLayoutLabel : SchDataLabel, ISchDataHarnessLayoutLabel
    {
        public readonly static string DefaultText = Resources.HarnessLayoutLabel;

        public SchDataHarnessLayoutLabel(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
        }

        public override void SetDefault(TUnitSystem unit)
        {
            base.SetDefault(unit);
            SetText(DefaultText);
        }
    }
}
