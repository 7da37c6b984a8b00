using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A label that opens its link when clicked.
	/// </summary>
	public class SchDataHyperlink : SchDataLabel
	{
		public SchDataHyperlink(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
