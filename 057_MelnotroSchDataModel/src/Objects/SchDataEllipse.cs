/*
 * Stores an ellipse as two radii, a line width and fill flags on top of the location and colours
 * of the graphical object base. CopyFieldsTo and SetDefault each run the base version first and
 * then handle the ellipse fields.
 */
using Melnotro.Sch.Interfaces.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// An ellipse around the location.
	/// </summary>
	public class SchDataEllipse : SchDataGraphicalObject, ISchDataEllipse
	{
		public SchDataEllipse(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public int GetRadius() => radius;

		public void SetRadius(int value) => radius = value;

		public int GetSecondaryRadius() => secondaryRadius;

		public void SetSecondaryRadius(int value) => secondaryRadius = value;

		public bool GetIsSolid() => isSolid;

		public void SetIsSolid(bool value) => isSolid = value;

		public bool GetTransparent() => transparent;

		public void SetTransparent(bool value) => transparent = value;

		public TSize GetLineWidth() => lineWidth;

		public void SetLineWidth(TSize argValue) => lineWidth = argValue;

		public override void CopyFieldsTo(RT_SchDataModel.ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			// A target of another type gets only the base fields; the ellipse fields are copied
			// only into another ellipse.
			if (argDataObject is SchDataEllipse ellipse)
			{
				ellipse.radius = radius;
				ellipse.secondaryRadius = secondaryRadius;
				ellipse.lineWidth = lineWidth;
				ellipse.isSolid = isSolid;
				ellipse.transparent = transparent;
			}
		}

		/// <summary>
		/// A new ellipse is a solid circle of the default arc radius.
		/// </summary>
		public override void SetDefault(TUnitSystem argUnit)
		{
			base.SetDefault(argUnit);
			// The default radius is looked up for the unit system passed in, and the secondary
			// radius then copies it, so both radii start equal.
			radius = Consts.cDefaultArcRadius[argUnit];
			secondaryRadius = radius;
			lineWidth = TSize.eSmall;
			isSolid = true;
			transparent = false;
		}

		private int radius;

		private int secondaryRadius;

		private TSize lineWidth;

		private bool isSolid;

		private bool transparent;
	}
}
