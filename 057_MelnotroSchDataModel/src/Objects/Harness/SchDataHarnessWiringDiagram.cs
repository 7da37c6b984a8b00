/*
 * A wiring diagram document that applies the harness document defaults, then sets the same
 * foreground colour again and the same area colour value that the layout drawing uses.
 */
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Interfaces.Objects.Harness;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects.Harness
{
    public class SchDataHarnessWiringDiagram : SchDataHarnessDocument, ISchDataHarnessWiringDiagram
    {
        public SchDataHarnessWiringDiagram(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
        }

        public override void SetDefault(TUnitSystem unit)
        {
            base.SetDefault(unit);

            SetColor(2105376u);
            SetAreaColor(16774124u);
        }
    }
}
