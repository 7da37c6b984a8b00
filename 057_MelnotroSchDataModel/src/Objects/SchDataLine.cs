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

		public override void CopyFieldsTo(RT_SchDataModel.ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			if (argDataObject is SchDataLine line)
			{
				line.corner = corner;
			}
		}

		public TSize GetLineWidth() => lineWidth;

		public void SetLineWidth(TSize value) => lineWidth = value;

		private rt_basic.TLocation corner;

		private TSize lineWidth;
	}
}
