/*
 * Holds seventeen colour defaults in a lazily created shared instance, with one getter and one
 * setter per entry and no checks on the values.
 */
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Preferences
{
	/// <summary>
	/// Process-wide colour preferences that new objects take as their defaults. Colours are
	/// 0x00BBGGRR values: fills start white, borders and texts black.
	/// </summary>
	public class SchDataColorPreferences : ISchDataColorPreferences
	{
		/// <summary>
		/// Backs Instance. The class keeps the default public constructor, so an instance made with
		/// new is separate from this one and starts with the initial values below.
		/// </summary>
		private static SchDataColorPreferences instance;

		/// <summary>
		/// Created on first access and kept for the process. Every caller shares it, so a setter
		/// changes the default seen by every later read.
		/// </summary>
		public static SchDataColorPreferences Instance => instance ?? (instance = new SchDataColorPreferences());

		/// <summary>
		/// Besides fills, the sheet area starts white. The directive, power, long text and sheet
		/// border entries start black like the other borders and texts.
		/// </summary>
		private uint boxBorder = 0x000000;
		private uint boxFill = 0xFFFFFF;
		private uint directive = 0x000000;
		private uint entryContainerBorder = 0x000000;
		private uint entryContainerFill = 0xFFFFFF;
		private uint graphicalBorder = 0x000000;
		private uint graphicalFill = 0xFFFFFF;
		private uint longText = 0x000000;
		private uint portBorder = 0x000000;
		private uint portFill = 0xFFFFFF;
		private uint portText = 0x000000;
		private uint power = 0x000000;
		private uint rectBorder = 0x000000;
		private uint rectFill = 0xFFFFFF;
		private uint sheetArea = 0xFFFFFF;
		private uint sheetBorder = 0x000000;
		private uint text = 0x000000;

		public uint GetBoxBorder() => boxBorder;

		/// <summary>
		/// Setters take any uint, including values with bits above 0x00FFFFFF, and store it
		/// unchanged.
		/// </summary>
		public void SetBoxBorder(uint value) => boxBorder = value;

		public uint GetBoxFill() => boxFill;

		public void SetBoxFill(uint value) => boxFill = value;

		public uint GetDirective() => directive;

		public void SetDirective(uint value) => directive = value;

		public uint GetEntryContainerBorder() => entryContainerBorder;

		public void SetEntryContainerBorder(uint value) => entryContainerBorder = value;

		public uint GetEntryContainerFill() => entryContainerFill;

		public void SetEntryContainerFill(uint value) => entryContainerFill = value;

		public uint GetGraphicalBorder() => graphicalBorder;

		public void SetGraphicalBorder(uint value) => graphicalBorder = value;

		public uint GetGraphicalFill() => graphicalFill;

		public void SetGraphicalFill(uint value) => graphicalFill = value;

		public uint GetLongText() => longText;

		public void SetLongText(uint value) => longText = value;

		public uint GetPortBorder() => portBorder;

		public void SetPortBorder(uint value) => portBorder = value;

		public uint GetPortFill() => portFill;

		public void SetPortFill(uint value) => portFill = value;

		public uint GetPortText() => portText;

		public void SetPortText(uint value) => portText = value;

		public uint GetPower() => power;

		public void SetPower(uint value) => power = value;

		public uint GetRectBorder() => rectBorder;

		public void SetRectBorder(uint value) => rectBorder = value;

		public uint GetRectFill() => rectFill;

		public void SetRectFill(uint value) => rectFill = value;

		public uint GetSheetArea() => sheetArea;

		public void SetSheetArea(uint value) => sheetArea = value;

		public uint GetSheetBorder() => sheetBorder;

		public void SetSheetBorder(uint value) => sheetBorder = value;

		public uint GetText() => text;

		public void SetText(uint value) => text = value;
	}
}
