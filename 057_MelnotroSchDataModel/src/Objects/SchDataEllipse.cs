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

		public int GetSecondaryRadius() => secondaryRadius;

		public TSize GetLineWidth() => lineWidth;

		public void SetLineWidth(TSize argValue) => lineWidth = argValue;

		private int secondaryRadius;

		private TSize lineWidth;
	}
}
