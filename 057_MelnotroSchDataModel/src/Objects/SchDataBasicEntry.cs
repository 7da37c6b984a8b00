using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// An entry on the side of a sheet symbol or harness connector.
	/// </summary>
	public class SchDataBasicEntry : SchDataGraphicalObject
	{
		public SchDataBasicEntry(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		/// <summary>
		/// A copy of the given object.
		/// </summary>
		public SchDataBasicEntry(SchDataBasicEntry source) : base(source)
		{
		}

		public TLeftRightSide GetSide() => side;

		public void SetSide(TLeftRightSide value) => side = value;

		private TLeftRightSide side;
	}
}
