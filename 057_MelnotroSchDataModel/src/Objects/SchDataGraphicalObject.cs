/*
 * Keeps the placement and display state shared by all drawn schematic objects: a location, two
 * colours, the owning part and its display mode, selection memory flags, a union index and a lock
 * flag. Moves go through MoveByXY, so a derived class that overrides it also gets absolute moves
 * through MoveToXY. CopyFieldsTo extends the container copy with these fields.
 */
using rt_basic;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A data object drawn on a sheet: location, colours, the owning part and display mode, and
	/// the selection and lock state.
	/// </summary>
	public abstract class SchDataGraphicalObject : SchDataContainer, Melnotro.Sch.Interfaces.Objects.ISchDataGraphicalObject
	{
		private TLocation location;
		private uint color;
		private uint areaColor;
		/// <summary>
		/// Stored as given; nothing here checks it against the parts of the owner.
		/// </summary>
		private int ownerPartId;
		private byte ownerPartDisplayMode;
		private byte selectionMemoryFlags;
		private int unionIndex;
		private bool graphicallyLocked;

		protected SchDataGraphicalObject(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		/// <summary>
		/// A copy of the given object.
		/// </summary>
		public SchDataGraphicalObject(SchDataGraphicalObject source) : base(source)
		{
		}

		public virtual TLocation GetLocation() => location;

		public virtual void SetLocation(TLocation value) => location = value;

		/// <summary>
		/// Turns the absolute target into an offset. Example: at (100, 50), MoveToXY(30, 80) calls
		/// MoveByXY(-70, 30), which lands on (30, 80).
		/// </summary>
		public virtual void MoveToXY(int x, int y)
		{
			MoveByXY(x - location.X, y - location.Y);
		}

		public virtual void MoveByXY(int x, int y)
		{
			location.X += x;
			location.Y += y;
		}

		public uint GetColor() => color;

		public void SetColor(uint value) => color = value;

		public uint GetAreaColor() => areaColor;

		public void SetAreaColor(uint value) => areaColor = value;

		public int GetOwnerPartId() => ownerPartId;

		public void SetOwnerPartId(int value) => ownerPartId = value;

		public byte GetOwnerPartDisplayMode() => ownerPartDisplayMode;

		public void SetOwnerPartDisplayMode(byte value) => ownerPartDisplayMode = value;

		public byte GetSelectionMemoryFlags() => selectionMemoryFlags;

		public void SetSelectionMemoryFlags(byte value) => selectionMemoryFlags = value;

		public int GetUnionIndex() => unionIndex;

		public void SetUnionIndex(int value) => unionIndex = value;

		public bool GetGraphicallyLocked() => graphicallyLocked;

		public void SetGraphicallyLocked(bool value) => graphicallyLocked = value;

		public override void CopyFieldsTo(RT_SchDataModel.ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			// A target that is not a graphical object keeps only the container fields.
			if (argDataObject is not SchDataGraphicalObject target)
			{
				return;
			}
			// selectionMemoryFlags is not among the copied fields, so the target keeps its own
			// value.
			target.location = location;
			target.color = color;
			target.areaColor = areaColor;
			target.ownerPartId = ownerPartId;
			target.ownerPartDisplayMode = ownerPartDisplayMode;
			target.unionIndex = unionIndex;
			target.graphicallyLocked = graphicallyLocked;
		}
	}
}
