using System;
using System.Collections.Generic;

namespace Melnotro.Sch.DataModel.FontManager
{
	/// <summary>
	/// The font table of the data model. Objects hold a font id, 1-based into this table. Ids of
	/// fonts that objects use are flagged before a save, and the translator renumbers the flagged
	/// fonts 1, 2, ... for the file.
	/// </summary>
	public class SchDataFontManager : Rt_Schematic.ISch_FontManager, RT_SchDataModel.ISchDataFontManager
	{
		public static SchDataFontManager Instance { get; } = new SchDataFontManager();

		/// <summary>
		/// Index 0 is unused, so a font id is its index.
		/// </summary>
		private readonly List<string> descriptions = new List<string> { string.Empty, "Times New Roman,10,0", "Times New Roman,10,90" };

		private readonly List<bool> saveFlags = new List<bool> { false, false, false };

		private FontIdTranslator outTranslator = new FontIdTranslator();

		private SchDataFontManager()
		{
		}

		public int GetDefaultHorizontalSysFontId() => 1;

		public int GetState_DefaultHorizontalSysFontId() => 1;

		public int GetState_DefaultVerticalSysFontId() => 2;

		public int GetFontCount() => descriptions.Count - 1;

		/// <summary>
		/// A number is taken as a font id, and gives 0 when no font has it. Any other text is a font
		/// description: its id, the font being added to the table when it is new.
		/// </summary>
		public int GetFontIdFromDescription(string description)
		{
			if (int.TryParse(description, out int id))
			{
				return id >= 1 && id <= GetFontCount() ? id : 0;
			}
			if (string.IsNullOrEmpty(description))
			{
				return 0;
			}
			int index = descriptions.FindIndex(d => string.Equals(d, description, StringComparison.OrdinalIgnoreCase));
			if (index > 0)
			{
				return index;
			}
			descriptions.Add(description);
			saveFlags.Add(false);
			return descriptions.Count - 1;
		}

		public void SetSaveFlag(int fontId)
		{
			if (fontId >= 1 && fontId < saveFlags.Count)
			{
				saveFlags[fontId] = true;
			}
		}

		public void ResetSaveFlags()
		{
			for (int i = 0; i < saveFlags.Count; i++)
			{
				saveFlags[i] = false;
			}
		}

		/// <summary>
		/// Numbers the flagged fonts 1, 2, ... in table order; unflagged fonts translate to 0.
		/// </summary>
		public void SetupTranslatorTableForExportToFile()
		{
			outTranslator = new FontIdTranslator();
			int next = 1;
			for (int id = 1; id < saveFlags.Count; id++)
			{
				if (saveFlags[id])
				{
					outTranslator.SetTranslation(id, next++);
				}
			}
		}

		public int GetFontIDOutTranslator(int fontId) => outTranslator.GetTranslation(fontId);

		public int FlagedFontIdCount() => saveFlags.FindAll(flag => flag).Count;

		public bool GetSaveFlag(int fontId) => fontId >= 1 && fontId < saveFlags.Count && saveFlags[fontId];

		/// <summary>
		/// A description is "name,size,rotation", followed by U, I, B and S for underline, italic,
		/// bold and strike-out where they are set.
		/// </summary>
		private string[] GetDescriptionParts(int fontId) => (fontId >= 1 && fontId < descriptions.Count ? descriptions[fontId] : string.Empty).Split(',');

		private int GetDescriptionNumber(int fontId, int index)
		{
			string[] parts = GetDescriptionParts(fontId);
			return parts.Length > index && int.TryParse(parts[index], out int value) ? value : 0;
		}

		private bool GetDescriptionFlag(int fontId, string flag) => Array.IndexOf(GetDescriptionParts(fontId), flag, 3) >= 3;

		public string GetFontName(int fontId) => GetDescriptionParts(fontId)[0];

		public int GetSize(int fontId) => GetDescriptionNumber(fontId, 1);

		public int GetRotation(int fontId) => GetDescriptionNumber(fontId, 2);

		public bool GetUnderLine(int fontId) => GetDescriptionParts(fontId).Length > 3 && GetDescriptionFlag(fontId, "U");

		public bool GetItalic(int fontId) => GetDescriptionParts(fontId).Length > 3 && GetDescriptionFlag(fontId, "I");

		public bool GetBold(int fontId) => GetDescriptionParts(fontId).Length > 3 && GetDescriptionFlag(fontId, "B");

		public bool GetStrikeOut(int fontId) => GetDescriptionParts(fontId).Length > 3 && GetDescriptionFlag(fontId, "S");

		/// <summary>
		/// The id of the font with these attributes, the font being added when the table has none.
		/// </summary>
		public int GetFontID(int size, int rotation, bool underline, bool italic, bool bold, bool strikeOut, string name)
		{
			string description = name + "," + size + "," + rotation + (underline ? ",U" : string.Empty) + (italic ? ",I" : string.Empty) + (bold ? ",B" : string.Empty) + (strikeOut ? ",S" : string.Empty);
			return GetFontIdFromDescription(description);
		}

		public void GetFontSpec(int fontId, ref int size, ref int rotation, ref bool underline, ref bool italic, ref bool bold, ref bool strikeout, ref string fontName)
		{
			size = GetSize(fontId);
			rotation = GetRotation(fontId);
			underline = GetUnderLine(fontId);
			italic = GetItalic(fontId);
			bold = GetBold(fontId);
			strikeout = GetStrikeOut(fontId);
			fontName = GetFontName(fontId);
		}

		/// <summary>
		/// A font turned by 90 or 270 degrees writes upwards or downwards.
		/// </summary>
		public bool IsFontVertical(int fontId) => GetRotation(fontId) % 180 == 90;

		public void ResetFontIdTranslator(FontIdTranslator translator)
		{
			for (int i = 0; i < 1000; i++)
			{
				translator.SetTranslation(i, 0);
			}
		}

		public void SetFontIDInTranslator(int storedFontId, int fontId, FontIdTranslator translator)
		{
			translator.SetTranslation(storedFontId, fontId);
		}
	}
}
