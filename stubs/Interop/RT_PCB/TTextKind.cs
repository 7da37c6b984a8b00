// Stand-in for the host's interop enum RT_PCB.TTextKind.
namespace RT_PCB
{
    // The host has three kinds of text (stroke, TrueType, barcode); the project's files name each
    // under several names, which are names of one value here, so a kind set under one name reads back
    // under the others.
    public enum TTextKind
    {
        eText_StrokeFont,
        eText_TrueTypeFont,
        eText_BarCode,
        eText_DxpImported,
        PositionalStrokeTight,
        PositionalTrueTypeBalanced,
        PositionalTrueTypeTight,
        Stroke = eText_StrokeFont,
        Stroke_Font = eText_StrokeFont,
        eStrokeFont = eText_StrokeFont,
        eTT_Stroke = eText_StrokeFont,
        eTTextKind_Stroke = eText_StrokeFont,
        eTextStroke = eText_StrokeFont,
        TrueType = eText_TrueTypeFont,
        True_Type = eText_TrueTypeFont,
        TTF_TEXT = eText_TrueTypeFont,
        eTT_TrueType = eText_TrueTypeFont,
        eTTextKind_TrueType = eText_TrueTypeFont,
        eTextTrueType = eText_TrueTypeFont,
        eText_TrueType = eText_TrueTypeFont,
        eTrueType = eText_TrueTypeFont,
        BarCode = eText_BarCode,
        Bar_Code = eText_BarCode,
        Barcode = eText_BarCode,
        eBarCode = eText_BarCode,
        eTT_Barcode = eText_BarCode,
        eTextKind_BarCode = eText_BarCode,
        eText_Barcode = eText_BarCode,
        tkBarCode = eText_BarCode
    }
}
