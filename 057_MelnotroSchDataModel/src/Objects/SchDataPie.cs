/*
 * Adds a solid flag to an arc. SetDefault makes a new pie solid after the arc defaults have run,
 * and CopyFieldsTo passes the flag on only to another pie.
 */
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A filled sector of a circle.
	/// </summary>
	public class SchDataPie : SchDataArc
	{
		public SchDataPie(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public bool GetIsSolid() => isSolid;

		public void SetIsSolid(bool value) => isSolid = value;

		public override void CopyFieldsTo(RT_SchDataModel.ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			if (argDataObject is SchDataPie pie)
			{
				pie.isSolid = isSolid;
			}
		}

		public override void SetDefault(TUnitSystem argUnit)
		{
			base.SetDefault(argUnit);
			isSolid = true;
		}

		/// <summary>
		/// False until SetDefault runs.
		/// </summary>
		private bool isSolid;
	}
}
