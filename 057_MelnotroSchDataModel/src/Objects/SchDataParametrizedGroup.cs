using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A graphical object that holds parameters as its children.
	/// </summary>
	public abstract class SchDataParametrizedGroup : SchDataGraphicalObject
	{
		protected SchDataParametrizedGroup(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		/// <summary>
		/// A copy of the given object.
		/// </summary>
		protected SchDataParametrizedGroup(SchDataParametrizedGroup source) : base(source)
		{
		}
	}
}
