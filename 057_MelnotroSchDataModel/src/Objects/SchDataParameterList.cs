using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A list of parameters held outside a graphical object.
	/// </summary>
	public class SchDataParameterList : SchDataContainer
	{
		public SchDataParameterList(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
