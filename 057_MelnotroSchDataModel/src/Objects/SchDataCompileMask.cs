/*
 * Adds a collapsed flag to a rectangle and carries it through field copies.
 */
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A rectangle whose contents the compiler skips.
	/// </summary>
	public class SchDataCompileMask : SchDataRectangle, Melnotro.Sch.Interfaces.Objects.ISchDataCompileMask
	{
		public SchDataCompileMask(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public bool GetCollapsed() => collapsed;

		public void SetCollapsed(bool value) => collapsed = value;

		public override void CopyFieldsTo(RT_SchDataModel.ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			// Only a compile-mask target receives the flag; any other target gets just the
			// rectangle's fields from the base copy.
			if (argDataObject is SchDataCompileMask target)
			{
				target.collapsed = collapsed;
			}
		}

		private bool collapsed;
	}
}
