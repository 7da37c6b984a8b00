/*
 * A rectangle with X and Y corner radii, which CopyFieldsTo copies to ISchDataRoundRectangle
 * targets after the rectangle fields. SetDefault takes both radii from per-unit tables.
 */
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	public class SchDataRoundRectangle : SchDataRectangle, ISchDataRoundRectangle, ISchDataRectangle, ISchDataGraphicalObject,
	                                     ISchDataContainer, ISchDataObject
	{
		public SchDataRoundRectangle(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public int GetCornerXRadius()
		{
			return cornerXRadius;
		}

		public int GetCornerYRadius()
		{
			return cornerYRadius;
		}

		public void SetCornerXRadius(int argValue)
		{
			cornerXRadius = argValue;
		}

		public void SetCornerYRadius(int argValue)
		{
			cornerYRadius = argValue;
		}

		public override void CopyFieldsTo(ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			if (argDataObject is not ISchDataRoundRectangle schDataRoundRectangle)
			{
				return;
			}

			schDataRoundRectangle.SetCornerXRadius(cornerXRadius);
			schDataRoundRectangle.SetCornerYRadius(cornerYRadius);
		}

		public override void SetDefault(TUnitSystem argUnit)
		{
			base.SetDefault(argUnit);
			cornerXRadius = Consts.cDefaultRoundRectCornerXRadius[argUnit];
			cornerYRadius = Consts.cDefaultRoundRectCornerYRadius[argUnit];
			// These colors replace the rectangle border and fill colors that base.SetDefault has
			// just set, so the call order matters.
			SetColor(SchDataColorPreferences.Instance.GetGraphicalBorder());
			SetAreaColor(SchDataColorPreferences.Instance.GetGraphicalFill());
		}

		private int cornerXRadius;

		private int cornerYRadius;
	}
}
