/*
 * Adds an X and a Y size to a parametrized group. CopyFieldsTo copies both sizes to
 * ISchDataRectangularGroup targets after the base fields, and SetDefault looks them up in tables
 * indexed by the unit system.
 */
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	public class SchDataRectangularGroup : SchDataParametrizedGroup, ISchDataRectangularGroup, ISchDataParametrizedGroup,
	                                        ISchDataGraphicalObject, ISchDataContainer, ISchDataObject
	{
		public SchDataRectangularGroup(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public int GetXSize()
		{
			return groupXSize;
		}

		public int GetYSize()
		{
			return groupYSize;
		}

		public void SetXSize(int argValue)
		{
			groupXSize = argValue;
		}

		public void SetYSize(int argValue)
		{
			groupYSize = argValue;
		}

		public override void CopyFieldsTo(ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			if (argDataObject is not ISchDataRectangularGroup schDataRectangularGroup)
			{
				return;
			}

			schDataRectangularGroup.SetXSize(groupXSize);
			schDataRectangularGroup.SetYSize(groupYSize);
		}

		public override void SetDefault(TUnitSystem argUnit)
		{
			base.SetDefault(argUnit);
			// Each unit system has its own default, so the same call gives different numbers in
			// different units; subclasses can replace these after calling this method.
			groupXSize = Consts.cRectangularGroupDefaultXSize[argUnit];
			groupYSize = Consts.cRectangularGroupDefaultYSize[argUnit];
		}

		private int groupXSize;

		private int groupYSize;
	}
}
