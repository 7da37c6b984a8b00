/*
 * A polyline under the wire interface, with no fields or behaviour of its own.
 */
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// An electrical wire.
	/// </summary>
	public class SchDataWire : SchDataPolyline, Melnotro.Sch.Interfaces.Objects.ISchDataWire
	{
		public SchDataWire(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
