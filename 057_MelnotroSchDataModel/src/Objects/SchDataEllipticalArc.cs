using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// An arc of an ellipse.
	/// </summary>
	public class SchDataEllipticalArc : SchDataArc
	{
		public SchDataEllipticalArc(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public int GetSecondaryRadius() => secondaryRadius;

		public void SetSecondaryRadius(int value) => secondaryRadius = value;

		public override void CopyFieldsTo(RT_SchDataModel.ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			if (argDataObject is SchDataEllipticalArc arc)
			{
				arc.secondaryRadius = secondaryRadius;
			}
		}

		/// <summary>
		/// A new elliptical arc starts as a circular one.
		/// </summary>
		public override void SetDefault(TUnitSystem argUnit)
		{
			base.SetDefault(argUnit);
			secondaryRadius = GetRadius();
		}

		private int secondaryRadius;
	}
}
