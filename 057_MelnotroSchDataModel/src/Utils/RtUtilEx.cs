using System.Text;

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
	}
}
