using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A polygon that applies directives to the objects it covers.
	/// </summary>
	public class SchDataBlanket : SchDataPolygon, Melnotro.Sch.Interfaces.Objects.ISchDataBlanket
	{
		public SchDataBlanket(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
