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
	}
}
