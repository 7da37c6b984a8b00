using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A label that belongs to another object, such as a sheet symbol's name.
	/// </summary>
	public class SchDataComplexText : SchDataLabel
	{
		public SchDataComplexText(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}
	}
}
