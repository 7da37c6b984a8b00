using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A straight line between the location and a second point.
	/// </summary>
	public class SchDataLine : SchDataGraphicalObject, Melnotro.Sch.Interfaces.Objects.ISchDataLine
	{
		public SchDataLine(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public virtual rt_basic.TLocation GetCorner() => corner;

		public void SetCorner(rt_basic.TLocation value) => corner = value;

		/// <summary>
		/// The second point moves with the location, so the line keeps its length.
		/// </summary>
		public override void MoveByXY(int x, int y)
		{
			base.MoveByXY(x, y);
			corner.X += x;
			corner.Y += y;
		}

		public override void CopyFieldsTo(RT_SchDataModel.ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			if (argDataObject is SchDataLine line)
			{
				line.corner = corner;
				line.lineWidth = lineWidth;
				line.lineStyle = lineStyle;
			}
		}

		/// <summary>
		/// A new line is drawn small and solid.
		/// </summary>
		public override void SetDefault(TUnitSystem unit)
		{
			base.SetDefault(unit);
			lineWidth = TSize.eSmall;
			lineStyle = TLineStyle.eLineStyleSolid;
		}

		public TSize GetLineWidth() => lineWidth;

		public void SetLineWidth(TSize value) => lineWidth = value;

		public TLineStyle GetLineStyle() => lineStyle;

		public void SetLineStyle(TLineStyle value) => lineStyle = value;

		private rt_basic.TLocation corner;

		private TSize lineWidth;

		private TLineStyle lineStyle;
	}
}
