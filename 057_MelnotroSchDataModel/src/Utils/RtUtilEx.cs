using System.Collections.Generic;
using System.IO;
using System.Text;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.Preferences;

namespace Melnotro.Sch.DataModel.Utils
{
	/// <summary>
	/// String helpers of the schematic model.
	/// </summary>
	public static class RtUtilEx
	{
		/// <summary>
		/// Puts text of several lines on one line for a stored record: "~" becomes "~~" and each
		/// line break "~1".
		/// </summary>
		public static string EncodeMultiLine(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return string.Empty;
			}
			return text.Replace("~", "~~").Replace("\r\n", "~1").Replace("\n", "~1");
		}

		/// <summary>
		/// Undoes EncodeMultiLine; line breaks come back as CR LF.
		/// </summary>
		public static string DecodeMultiLine(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return string.Empty;
			}
			var result = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '~' && i + 1 < text.Length && (text[i + 1] == '~' || text[i + 1] == '1'))
				{
					result.Append(text[i + 1] == '1' ? "\r\n" : "~");
					i++;
				}
				else
				{
					result.Append(text[i]);
				}
			}
			return result.ToString();
		}

		/// <summary>
		/// A bus name carries a range in brackets, as in "D[0..7]".
		/// </summary>
		public static bool IsBusString(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}
			int open = text.IndexOf('[');
			int range = open == -1 ? -1 : text.IndexOf("..", open + 1, System.StringComparison.Ordinal);
			return range != -1 && text.IndexOf(']', range + 2) != -1;
		}

		/// <summary>
		/// The harness id form that RtWorkspaceExt reads, e.g. "Top.Sub.{Def:123}".
		/// </summary>
		public static bool IsHarnessIdString(string text)
		{
			return text.IsHarnessIdString();
		}

		public static void ExtractHarnessIdAndInstanceName(string text, out string harnessId, out string instanceName)
		{
			text.ExtractHarnessIdAndInstanceName(out harnessId, out instanceName);
		}

		public static Rt_Schematic.TLeftRightSide GetOppositeSide(Rt_Schematic.TLeftRightSide side)
		{
			switch (side)
			{
				case Rt_Schematic.TLeftRightSide.eLeft:
					return Rt_Schematic.TLeftRightSide.eRight;
				case Rt_Schematic.TLeftRightSide.eRight:
					return Rt_Schematic.TLeftRightSide.eLeft;
				case Rt_Schematic.TLeftRightSide.eTop:
					return Rt_Schematic.TLeftRightSide.eBottom;
				default:
					return Rt_Schematic.TLeftRightSide.eTop;
			}
		}

		/// <summary>
		/// Steps the number at the end of the text by the increment ("U9" by "1" gives "U10"),
		/// keeping its leading zeros ("R08" gives "R09") unless removeLeadingZero is set. Text
		/// ending in a letter steps the letter ("A" gives "B") while it stays a letter. An
		/// increment that is no number, or a step below zero, leaves the text as it is.
		/// </summary>
		public static void GeneralStringInc(ref string text, string incString, bool removeLeadingZero)
		{
			text = text ?? string.Empty;
			if (!int.TryParse((incString ?? string.Empty).Trim(), out int increment) || text.Length == 0)
			{
				return;
			}
			int digitsStart = text.Length;
			while (digitsStart > 0 && char.IsDigit(text[digitsStart - 1]))
			{
				digitsStart--;
			}
			if (digitsStart < text.Length)
			{
				string digits = text.Substring(digitsStart);
				if (!long.TryParse(digits, out long number) || number + increment < 0)
				{
					return;
				}
				string result = (number + increment).ToString();
				if (!removeLeadingZero && result.Length < digits.Length)
				{
					result = result.PadLeft(digits.Length, '0');
				}
				text = text.Substring(0, digitsStart) + result;
				return;
			}
			char last = text[text.Length - 1];
			char stepped = (char)(last + increment);
			if ((char.IsUpper(last) && stepped >= 'A' && stepped <= 'Z') || (char.IsLower(last) && stepped >= 'a' && stepped <= 'z'))
			{
				text = text.Substring(0, text.Length - 1) + stepped;
			}
		}

		/// <summary>
		/// A web address with its scheme, as "http://www.example.com".
		/// </summary>
		public static bool IsUrl(string text)
		{
			return System.Uri.TryCreate(text, System.UriKind.Absolute, out System.Uri uri)
				&& (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps || uri.Scheme == System.Uri.UriSchemeFtp);
		}

		/// <summary>
		/// A web address, with its scheme or as a "www." host name without spaces, as
		/// "www.example.com".
		/// </summary>
		public static bool IsWebsite(string text)
		{
			return IsUrl(text) || (text != null && text.Length > 4 && text.StartsWith("www.", System.StringComparison.OrdinalIgnoreCase) && text.IndexOf(' ') < 0);
		}

		/// <summary>
		/// Steps the number at the end of the text by the increment; text that ends in no digit
		/// gets the increment appended ("Name_" by 1 gives "Name_1").
		/// </summary>
		public static void IncrementStringAsNumber(ref string text, int increment, bool removeLeadingZero)
		{
			text = text ?? string.Empty;
			if (text.Length == 0 || !char.IsDigit(text[text.Length - 1]))
			{
				text += increment.ToString();
				return;
			}
			GeneralStringInc(ref text, increment.ToString(), removeLeadingZero);
		}

		/// <summary>
		/// The file name itself when no name in use matches it, else the first of "name_1.ext",
		/// "name_2.ext", ... that none matches.
		/// </summary>
		public static string GetNextUniqueFileName(string fileName, ICollection<string> usedFileNames)
		{
			string folder = Path.GetDirectoryName(fileName) ?? string.Empty;
			string name = Path.GetFileNameWithoutExtension(fileName);
			string extension = Path.GetExtension(fileName);
			string result = fileName;
			for (int number = 1; usedFileNames.Contains(result); number++)
			{
				result = Path.Combine(folder, name + "_" + number + extension);
			}
			return result;
		}

		/// <summary>
		/// The library sheet's width and height: the product's library sheet size where it gives
		/// one, else the size of the preferred sheet style.
		/// </summary>
		public static int GetDefaultCustomSizeX_Library(Rt_Schematic.TUnitSystem unit)
		{
			int size = IoCProvider.ResolveOptional<RT_ProductFeatureInterfaces.ISchematicFeatures>()?.SchLibSheetSizeX() ?? 0;
			return size > 0 ? size : SchDataPreferences.Instance.GetSheetStyleXSize(SchDataPreferences.Instance.GetDefaultSheetStyle());
		}

		public static int GetDefaultCustomSizeY_Library(Rt_Schematic.TUnitSystem unit)
		{
			int size = IoCProvider.ResolveOptional<RT_ProductFeatureInterfaces.ISchematicFeatures>()?.SchLibSheetSizeY() ?? 0;
			return size > 0 ? size : SchDataPreferences.Instance.GetSheetStyleYSize(SchDataPreferences.Instance.GetDefaultSheetStyle());
		}
	}
}
