using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A line drawn between two connected points.
	/// </summary>
	public class SchDataConnectionLine : SchDataLine
	{
		public SchDataConnectionLine(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
