/*
 * Abstract base for harness documents that overrides the default sheet setup. After the base
 * defaults run, it turns off the document border style and the custom sheet, and sizes the custom
 * sheet and its margin from unit-indexed constants. It also sets 6 by 4 reference zones, enables
 * the border, zones and title block in landscape orientation, and applies the preferred sheet
 * style and fixed colours.
 */
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Interfaces.Objects.Harness;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects.Harness
{
    public abstract class SchDataHarnessDocument : SchDataDocument, ISchDataHarnessDocument
    {
        protected SchDataHarnessDocument(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
        }

        public override void SetDefault(TUnitSystem unit)
        {
            base.SetDefault(unit);

            SetDocumentBorderStyle(TSheetDocumentBorderStyle.BORDERSTYLE_NONE);
            SetUseCustomSheet(false);
            SetCustomX(Consts.cDefaultCustomSizeX_Sheet[unit]);
            SetCustomY(Consts.cDefaultCustomSizeY_Sheet[unit]);
            // The zone counts stay the same in every unit system, unlike the custom size and
            // margin above, which are looked up per unit.
            SetCustomXZones(6);
            SetCustomYZones(4);
            SetCustomMarginWidth(Consts.cDefaultCustomMarginWidth[unit]);
            SetShowTemplateGraphics(false);
            SetTemplateFileName(string.Empty);
            SetBorderOn(true);
            SetReferenceZonesOn(true);
            SetTitleBlockOn(true);
            SetWorkspaceOrientation(TSheetOrientation.ORIENTATION_LANDSCAPE);
            SetSystemFont(1);

            SetSheetStyle(SchDataPreferences.Instance.GetDefaultSheetStyle());
            SetColor(2105376u);
            SetAreaColor(16441330u);
        }
    }
}
