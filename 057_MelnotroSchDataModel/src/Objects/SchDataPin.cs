using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A pin of a component.
	/// </summary>
	public class SchDataPin : SchDataParametrizedGroup
	{
		public SchDataPin(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
