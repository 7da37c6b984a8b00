using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// The data object of a whole document: a sheet, a library or a harness drawing.
	/// </summary>
	public abstract class SchDataDocument : SchDataParametrizedGroup
	{
		protected SchDataDocument(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
