/*
 * Holds a power object's data on top of a label: its drawing style, whether it is a cross-sheet
 * connector, and whether the net name is shown. The copy constructor and CopyFieldsTo both copy
 * these three after the label's own state, and SetDefault derives the net-name flag from the
 * chosen style.
 */
using System.Linq;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	public class SchDataPower : SchDataLabel, ISchDataPower, ISchDataLabel, ISchDataGraphicalObject, ISchDataContainer, ISchDataObject
	{
		public SchDataPower(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public SchDataPower(SchDataPower dataPower)
			: base(dataPower)
		{
			isCrossSheetConnector = dataPower.isCrossSheetConnector;
			showNetName = dataPower.showNetName;
			style = dataPower.style;
		}

		public bool GetIsCrossSheetConnector()
		{
			return isCrossSheetConnector;
		}

		public bool GetShowNetName()
		{
			return showNetName;
		}

		public TPowerObjectStyle GetStyle()
		{
			return style;
		}

		public void SetIsCrossSheetConnector(bool argValue)
		{
			isCrossSheetConnector = argValue;
		}

		public void SetShowNetName(bool argValue)
		{
			showNetName = argValue;
		}

		public void SetStyle(TPowerObjectStyle argValue)
		{
			style = argValue;
		}

		/// <summary>
		/// Overridden with an empty body, so for a power object this call leaves the font id as it
		/// is.
		/// </summary>
		public override void UpdateFontIDFromOrientation(bool argDisplayAsRotated)
		{
		}

		public override void CopyFieldsTo(ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			if (argDataObject is not ISchDataPower schDataPower)
			{
				return;
			}

			schDataPower.SetStyle(style);
			schDataPower.SetIsCrossSheetConnector(isCrossSheetConnector);
			schDataPower.SetShowNetName(showNetName);
		}

		public override void SetDefault(TUnitSystem argUnit)
		{
			base.SetDefault(argUnit);
			style = TPowerObjectStyle.ePowerBar;
			isCrossSheetConnector = false;
			// Must follow the style assignment: the net name is shown only when the style is not
			// in the ground type set.
			showNetName = !Consts.cGroundTypeSet.Contains(style);
			SetColor(SchDataColorPreferences.Instance.GetPower());
		}

		private bool isCrossSheetConnector;

		private bool showNetName;

		private TPowerObjectStyle style;
	}
}
