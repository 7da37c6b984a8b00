namespace Melnotro.Sch.DataModel.FontManager
{
	/// <summary>
	/// The attributes of a managed font, read from its id; after an attribute is changed, Id gives
	/// the id of the font with the changed attributes, the font being added when the table has none.
	/// </summary>
	public class FontDetails
	{
		private readonly int size;
		private readonly int rotation;
		private readonly bool italic;
		private readonly bool bold;
		private readonly bool strikeOut;
		private readonly string name;
		private bool underline;

		public FontDetails(int fontId)
		{
			SchDataFontManager.Instance.GetFontSpec(fontId, ref size, ref rotation, ref underline, ref italic, ref bold, ref strikeOut, ref name);
		}

		public bool Underline
		{
			get => underline;
			set => underline = value;
		}

		public int Id => SchDataFontManager.Instance.GetFontID(size, rotation, underline, italic, bold, strikeOut, name);
	}
}
