// Stand-in for the host's interop interface Rt_Schematic.ISch_FontManager.
namespace Rt_Schematic
{
    public interface ISch_FontManager
    {
        void GetFontSpec(int fontId, ref int size, ref int rotation, ref bool underline, ref bool italic, ref bool bold, ref bool strikeout, ref string fontName);
        int GetFontID(int size, int rotation, bool underline, bool italic, bool bold, bool strikeout, string fontName);
        bool IsFontVertical(int fontId);
        int GetState_DefaultHorizontalSysFontId();
    }
}
