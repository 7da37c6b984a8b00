/*
 * A plain mutable record of a schematic font's size, rotation, style flags and face name, compared
 * by FontComparer.
 */
namespace Melnotro.Comparison.Sch.FontManagement
{
	internal class Font
	{
		public int Size { get; set; }

		public int Rotation { get; set; }

		public bool Underline { get; set; }
		public bool Italic { get; set; }
		public bool Bold { get; set; }
		public bool Strikeout { get; set; }
		public string FontName { get; set; }
	}
}
