using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	/// <summary>
	/// An entry on the side of a sheet symbol or harness connector.
	/// </summary>
	public class SchDataBasicEntry : SchDataGraphicalObject, ISchDataBasicEntry
	{
		public SchDataBasicEntry(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		/// <summary>
		/// A copy of the given object.
		/// </summary>
		public SchDataBasicEntry(SchDataBasicEntry source) : base(source)
		{
			side = source.side;
			distanceFromTop = source.distanceFromTop;
			textColor = source.textColor;
			textFontId = source.textFontId;
			textStyle = source.textStyle;
			name = source.name;
			harnessType = source.harnessType;
		}

		public TLeftRightSide GetSide() => side;

		public void SetSide(TLeftRightSide value) => side = value;

		public int GetDistanceFromTop() => distanceFromTop;

		public void SetDistanceFromTop(int value) => distanceFromTop = value;

		public uint GetTextColor() => textColor;

		public void SetTextColor(uint value) => textColor = value;

		public int GetTextFontID() => textFontId;

		public void SetTextFontID(int value) => textFontId = value;

		public override void MarkFontEntryInFontTable()
		{
			FontManager.SchDataFontManager.Instance.SetSaveFlag(textFontId);
			base.MarkFontEntryInFontTable();
		}

		public TBusTextStyle GetTextStyle() => textStyle;

		public void SetTextStyle(TBusTextStyle value) => textStyle = value;

		public string GetName() => name;

		public void SetName(string value) => name = value ?? string.Empty;

		public string GetHarnessType() => harnessType;

		public void SetHarnessType(string value) => harnessType = value ?? string.Empty;

		/// <summary>
		/// The entry fields are copied only when the target is also an entry.
		/// </summary>
		public override void CopyFieldsTo(ISchDataObject argDataObject)
		{
			base.CopyFieldsTo(argDataObject);
			if (argDataObject is not SchDataBasicEntry target)
			{
				return;
			}
			target.side = side;
			target.distanceFromTop = distanceFromTop;
			target.textColor = textColor;
			target.textFontId = textFontId;
			target.textStyle = textStyle;
			target.name = name;
			target.harnessType = harnessType;
		}

		/// <summary>
		/// A new entry sits at the top of the left side with the system font and no name.
		/// </summary>
		public override void SetDefault(TUnitSystem argUnit)
		{
			base.SetDefault(argUnit);
			side = TLeftRightSide.eLeft;
			distanceFromTop = 0;
			textFontId = 1;
			textStyle = 0;
			name = string.Empty;
			harnessType = string.Empty;
		}

		private TLeftRightSide side;

		private int distanceFromTop;

		private uint textColor;

		private int textFontId = 1;

		private TBusTextStyle textStyle;

		private string name = string.Empty;

		private string harnessType = string.Empty;
	}
}
