/*
 * A harness layout drawing document that takes the harness document defaults, then sets the same
 * foreground colour again and replaces the area colour with its own value.
 */
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Interfaces.Objects.Harness;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects.Harness
{
    public class SchDataHarnessLayoutDrawing : SchDataHarnessDocument, ISchDataHarnessLayoutDrawing
    {
        public SchDataHarnessLayoutDrawing(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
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
