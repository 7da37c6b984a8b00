using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A note: a text frame that can be collapsed to its corner.
	/// </summary>
	public class SchDataNote : SchDataTextFrame
	{
		public SchDataNote(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
