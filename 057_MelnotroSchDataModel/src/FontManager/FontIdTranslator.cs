/*
 * Maps source font ids 0 to 999 to translated ids in a fixed array; any id outside that range
 * throws IndexOutOfRangeException.
 */
namespace Melnotro.Sch.DataModel.FontManager
{
	public class FontIdTranslator
	{
		private readonly int[] idTranslation = new int[1000];

		public int GetTranslation(int fontId) => idTranslation[fontId];

		public void SetTranslation(int sourceFontId, int translatedFontId)
		{
			idTranslation[sourceFontId] = translatedFontId;
		}
	}
}
