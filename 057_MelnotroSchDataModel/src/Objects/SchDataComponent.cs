using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A placed component and its parts.
	/// </summary>
	public class SchDataComponent : SchDataParametrizedGroup
	{
		public SchDataComponent(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		/// <summary>
		/// A copy of the given object.
		/// </summary>
		public SchDataComponent(SchDataComponent source) : base(source)
		{
		}
	}
}
