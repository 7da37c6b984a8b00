using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A label that names the net it touches.
	/// </summary>
	public class SchDataNetLabel : SchDataLabel, Melnotro.Sch.Interfaces.Objects.ISchDataNetLabel
	{
		public SchDataNetLabel(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
