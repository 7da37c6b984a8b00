/*
 * Adds a line width to the rectangular group and gives entry containers their own default size and
 * colors. CopyFieldsTo passes the line width only to targets that are
 * ISchDataRectangularEntryContainer, after the group fields.
 */
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	public class SchDataRectangularEntryContainer : SchDataRectangularGroup, ISchDataRectangularEntryContainer,
	                                                ISchDataRectangularGroup, ISchDataParametrizedGroup, ISchDataGraphicalObject,
	                                                ISchDataContainer, ISchDataObject
	{
		public SchDataRectangularEntryContainer(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public TSize GetLineWidth()
		{
			return lineWidth;
		}

		public void SetLineWidth(TSize argValue)
		{
			lineWidth = argValue;
		}

		public override void CopyFieldsTo(ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			if (argDataObject is not ISchDataRectangularEntryContainer schDataRectangularEntryContainer)
			{
				return;
			}

			schDataRectangularEntryContainer.SetLineWidth(lineWidth);
		}

		public override void SetDefault(TUnitSystem argUnit)
		{
			base.SetDefault(argUnit);
			lineWidth = TSize.eSmallest;
			// These calls must come after base.SetDefault, which sets the group's default sizes;
			// here they are replaced by the sheet symbol sizes for the unit.
			SetXSize(Consts.cDefaultSheetSymbolXSize[argUnit]);
			SetYSize(Consts.cDefaultSheetSymbolYSize[argUnit]);
			SetColor(SchDataColorPreferences.Instance.GetEntryContainerBorder());
			SetAreaColor(SchDataColorPreferences.Instance.GetEntryContainerFill());
		}

		private TSize lineWidth;
	}
}
