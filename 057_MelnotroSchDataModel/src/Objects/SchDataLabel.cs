using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A text on a sheet with its font, orientation and justification.
	/// </summary>
	public class SchDataLabel : SchDataGraphicalObject
	{
		private string text = string.Empty;
		private int fontId;
		private TRotationBy90 orientation;
		private TTextJustification justification;

		public SchDataLabel(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		/// <summary>
		/// A copy of the given object.
		/// </summary>
		public SchDataLabel(SchDataLabel source) : base(source)
		{
		}

		public string GetText() => text;

		public void SetText(string value) => text = value ?? string.Empty;

		public int GetFontID() => fontId;

		public void SetFontID(int value) => fontId = value;

		public TRotationBy90 GetOrientation() => orientation;

		public void SetOrientation(TRotationBy90 value) => orientation = value;

		public TTextJustification GetJustification() => justification;

		public void SetJustification(TTextJustification value) => justification = value;

		public virtual void UpdateFontIDFromOrientation(bool argDisplayAsRotated)
		{
		}
	}
}
