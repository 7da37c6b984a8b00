/*
 * Holds a schematic port's data: name, harness type, arrow style, I/O type, text alignment and
 * color, font, size and border width, each behind a plain getter and setter. Copies reach other
 * objects two ways: the copy constructor takes another port's fields after the base copy, and
 * CopyFieldsTo pushes them through the target's interface setters. SetDefault fills every field
 * from preferences, the font manager and per-unit tables, and MarkFontEntryInFontTable flags the
 * port's font for saving.
 */
using Melnotro.Sch.DataModel.FontManager;
using Melnotro.Sch.DataModel.Interfaces;
using Melnotro.Sch.DataModel.Objects.ConsistencyStrategy;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces.Objects;
using NLog;
using RT_SchDataModel;
using rt_basic;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
	public class SchDataPort : SchDataParametrizedGroup, ISchDataPort, ISchDataParametrizedGroup, ISchDataGraphicalObject, ISchDataContainer, ISchDataObject
	{
		public SchDataPort(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
		{
		}

		/// <summary>
		/// Builds a copy of another port: base(dataPort) copies the inherited state first, then
		/// each of the eleven port fields below is taken over.
		/// </summary>
		public SchDataPort(SchDataPort dataPort)
			: base(dataPort)
		{
			alignment = dataPort.alignment;
			autoSize = dataPort.autoSize;
			borderWidth = dataPort.borderWidth;
			fontID = dataPort.fontID;
			harnessType = dataPort.harnessType;
			height = dataPort.height;
			portIOType = dataPort.portIOType;
			name = dataPort.name;
			style = dataPort.style;
			textColor = dataPort.textColor;
			width = dataPort.width;
		}

		public THorizontalAlign GetAlignment()
		{
			return alignment;
		}

		public bool GetAutoSize()
		{
			return autoSize;
		}

		public TSize GetBorderWidth()
		{
			return borderWidth;
		}

		public int GetFontID()
		{
			return fontID;
		}

		public string GetHarnessType()
		{
			return harnessType;
		}

		public int GetHeight()
		{
			return height;
		}

		public TPortIO GetIOType()
		{
			return portIOType;
		}

		public string GetName()
		{
			return name;
		}

		public TPortArrowStyle GetStyle()
		{
			return style;
		}

		// The engine's contract names the same style as a TPortStyle.
		TPortStyle ISchDataPort.GetStyle() => (TPortStyle)style;

		public uint GetTextColor()
		{
			return textColor;
		}

		public int GetWidth()
		{
			return width;
		}

		public void SetAlignment(THorizontalAlign value)
		{
			alignment = value;
		}

		public void SetAutoSize(bool value)
		{
			autoSize = value;
		}

		public void SetBorderWidth(TSize value)
		{
			borderWidth = value;
		}

		public void SetFontID(int value)
		{
			fontID = value;
		}

		public void SetHarnessType(string value)
		{
			harnessType = value;
		}

		public void SetHeight(int value)
		{
			height = value;
		}

		public void SetIOType(TPortIO value)
		{
			portIOType = value;
		}

		public void SetName(string value)
		{
			name = value;
		}

		public void SetStyle(TPortArrowStyle value)
		{
			style = value;
		}

		public void SetTextColor(uint value)
		{
			textColor = value;
		}

		public void SetWidth(int value)
		{
			width = value;
		}

		/// <summary>
		/// Flags the port's own font id so the font manager keeps that entry when saving, then lets
		/// the base flag the fonts it knows of.
		/// </summary>
		public override void MarkFontEntryInFontTable()
		{
			SchDataFontManager.Instance.SetSaveFlag(fontID);
			base.MarkFontEntryInFontTable();
		}

		/// <summary>
		/// Base fields are copied first; a target that is not an ISchDataPort receives only those,
		/// while a port target gets all eleven port fields through its setters.
		/// </summary>
		public override void CopyFieldsTo(ISchDataObject dataObject)
		{
			base.CopyFieldsTo(dataObject);
			if (dataObject is not ISchDataPort schDataPort)
			{
				return;
			}

			schDataPort.SetName(name);
			schDataPort.SetHarnessType(harnessType);
			schDataPort.SetStyle(style);
			schDataPort.SetBorderWidth(borderWidth);
			schDataPort.SetIOType(portIOType);
			schDataPort.SetAlignment(alignment);
			schDataPort.SetTextColor(textColor);
			schDataPort.SetFontID(fontID);
			schDataPort.SetWidth(width);
			schDataPort.SetHeight(height);
			schDataPort.SetAutoSize(autoSize);
		}

		/// <summary>
		/// The base is reset first so the port values below win. The border and fill colors are set
		/// last through the inherited SetColor and SetAreaColor, replacing whatever the base chose.
		/// </summary>
		public override void SetDefault(TUnitSystem unit)
		{
			base.SetDefault(unit);
			name = DefaultName;
			harnessType = string.Empty;
			style = TPortArrowStyle.eNoArrow;
			portIOType = TPortIO.eUnspecified;
			alignment = THorizontalAlign.eAlignRight;
			// Width comes from a table indexed by the unit system, while height is one fixed value
			// whatever the unit.
			width = Consts.cDefaultPortWidth[unit];
			height = 1000000;
			// The font is the font manager's default horizontal system font at the time of the
			// call, not a stored constant.
			fontID = SchDataFontManager.Instance.GetDefaultHorizontalSysFontId();
			borderWidth = TSize.eSmallest;
			autoSize = false;
			textColor = SchDataColorPreferences.Instance.GetPortText();
			SetColor(SchDataColorPreferences.Instance.GetPortBorder());
			SetAreaColor(SchDataColorPreferences.Instance.GetPortFill());
		}

		private const string DefaultName = "Port";

		private THorizontalAlign alignment;

		private bool autoSize;

		private TSize borderWidth;

		private int fontID;

		private string harnessType;

		private int height;

		private TPortIO portIOType;

		private string name;

		private TPortArrowStyle style;

		private uint textColor;

		private int width;
	}
}
