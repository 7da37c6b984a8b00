using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// A text on a sheet with its font, orientation and justification.
	/// </summary>
	public class SchDataLabel : SchDataGraphicalObject, Melnotro.Sch.Interfaces.Objects.ISchDataLabel
	{
		private string text = string.Empty;
		private int fontId;
		private TRotationBy90 orientation;
		private TTextJustification justification;
		private bool isMirrored;
		private string url = string.Empty;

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

		/// <summary>
		/// The stored text is the formula; the text shown is worked out from it.
		/// </summary>
		public string GetFormulaText() => text;

		public void SetFormulaText(string value) => text = value ?? string.Empty;

		public bool GetIsMirrored() => isMirrored;

		public void SetIsMirrored(bool value) => isMirrored = value;

		public string GetUrl() => url;

		public void SetUrl(string value) => url = value ?? string.Empty;

		public override void MarkFontEntryInFontTable()
		{
			FontManager.SchDataFontManager.Instance.SetSaveFlag(fontId);
			base.MarkFontEntryInFontTable();
		}

		/// <summary>
		/// The orientation the text is drawn in: the stored one when strings are shown as rotated,
		/// else never upside down, so 180 degrees draws as 0 and 270 as 90.
		/// </summary>
		public TRotationBy90 GetDisplayOrientation(bool displayStringsAsRotated)
		{
			if (displayStringsAsRotated)
			{
				return orientation;
			}
			switch (orientation)
			{
				case TRotationBy90.eRotate180:
					return TRotationBy90.eRotate0;
				case TRotationBy90.eRotate270:
					return TRotationBy90.eRotate90;
				default:
					return orientation;
			}
		}

		public override void CopyFieldsTo(RT_SchDataModel.ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			if (argDataObject is not SchDataLabel target)
			{
				return;
			}
			target.text = text;
			target.fontId = fontId;
			target.orientation = orientation;
			target.justification = justification;
			target.isMirrored = isMirrored;
			target.url = url;
		}

		public virtual void UpdateFontIDFromOrientation(bool argDisplayAsRotated)
		{
		}
	}
}
