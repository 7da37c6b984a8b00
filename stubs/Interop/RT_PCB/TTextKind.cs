// Stand-in for the host's interop enum RT_PCB.TTextKind.
namespace RT_PCB
{
    public enum TTextKind
    {
        BarCode,
        Bar_Code,
        Barcode,
        PositionalStrokeTight,
        PositionalTrueTypeBalanced,
        PositionalTrueTypeTight,
        Stroke,
        Stroke_Font,
        TTF_TEXT,
        TrueType,
        True_Type,
        eBarCode,
        eStrokeFont,
        eTT_Barcode,
        eTT_Stroke,
        eTT_TrueType,
        eTTextKind_Stroke,
        eTTextKind_TrueType,
        eTextKind_BarCode,
        eTextStroke,
        eTextTrueType,
        eText_BarCode,
        eText_Barcode,
        eText_DxpImported,
        eText_StrokeFont,
        eText_TrueType,
        eText_TrueTypeFont,
        eTrueType,
        tkBarCode
    }
}
