/*
 * Holds an arc's start and end angles, radius and line width as a graphical data object, with
 * getters and setters, copying into another arc, and unit-dependent defaults.
 */
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	public class SchDataArc : SchDataGraphicalObject, ISchDataArc, ISchDataGraphicalObject, ISchDataContainer, ISchDataObject
	{
		public SchDataArc(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public double GetEndAngle()
		{
			return endAngle;
		}

		public int GetRadius()
		{
			return radius;
		}

		public double GetStartAngle()
		{
			return startAngle;
		}

		public void SetEndAngle(double argValue)
		{
			endAngle = argValue;
		}

		public void SetRadius(int argValue)
		{
			radius = argValue;
		}

		public void SetStartAngle(double argValue)
		{
			startAngle = argValue;
		}

		public TSize GetLineWidth()
		{
			return lineWidth;
		}

		public void SetLineWidth(TSize argValue)
		{
			lineWidth = argValue;
		}

		/// <summary>
		/// Base fields are copied first. The arc fields are copied only when the target is an
		/// ISchDataArc; other targets get the base fields alone.
		/// </summary>
		public override void CopyFieldsTo(ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			ISchDataArc schDataArc = argDataObject as ISchDataArc;
			if (schDataArc == null)
			{
				return;
			}
			schDataArc.SetStartAngle(startAngle);
			schDataArc.SetEndAngle(endAngle);
			schDataArc.SetRadius(radius);
			schDataArc.SetLineWidth(lineWidth);
		}

		/// <summary>
		/// The radius comes from the per-unit default table, and the angles default to 30 and 330
		/// degrees with a small line width.
		/// </summary>
		public override void SetDefault(TUnitSystem argUnit)
		{
			base.SetDefault(argUnit);
			radius = Consts.cDefaultArcRadius[argUnit];
			startAngle = 30.0;
			endAngle = 330.0;
			lineWidth = TSize.eSmall;
		}

		private double startAngle;

		private double endAngle;

		private int radius;

		private TSize lineWidth;
	}
}
