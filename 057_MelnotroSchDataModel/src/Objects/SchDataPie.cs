using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A filled sector of a circle.
	/// </summary>
	public class SchDataPie : SchDataArc
	{
		public SchDataPie(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
