using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// The dot that joins crossing wires.
	/// </summary>
	public class SchDataJunction : SchDataGraphicalObject, Melnotro.Sch.Interfaces.Objects.ISchDataJunction
	{
		public SchDataJunction(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		public TSize GetSize() => size;

		public void SetSize(TSize value) => size = value;

		public bool GetLocked() => locked;

		public void SetLocked(bool value) => locked = value;

		public override void CopyFieldsTo(RT_SchDataModel.ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			if (argDataObject is SchDataJunction junction)
			{
				junction.size = size;
				junction.locked = locked;
			}
		}

		/// <summary>
		/// A new junction is small and placed by hand, so it stays locked.
		/// </summary>
		public override void SetDefault(TUnitSystem argUnit)
		{
			base.SetDefault(argUnit);
			size = TSize.eSmall;
			locked = true;
		}

		private TSize size;

		private bool locked;
	}
}
