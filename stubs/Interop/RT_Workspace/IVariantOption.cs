// Stand-in for the host's interop interface RT_Workspace.IVariantOption.
namespace RT_Workspace
{
    public interface IVariantOption
    {
        TVariantGraphics DM_PCBGraphics();
        uint DM_PCBGraphicsColor();
        bool DM_PCBShowComponent();
        bool DM_PCBStrikeThroughDesignator();
        string DM_PCBText();
        uint DM_PCBTextColor();
        int DM_PCBTextHeight();
        string DM_PCBTextStrokeFontName();
        int DM_PCBTextStrokeWidth();
        bool DM_PCBTextTTBold();
        string DM_PCBTextTTFontName();
        bool DM_PCBTextTTInverted();
        int DM_PCBTextTTInvertedBorder();
        bool DM_PCBTextTTItalic();
        bool DM_PCBTextUseTTFont();
        bool DM_PCBUseGraphics();
        bool DM_PCBUseText();
        TVariantGraphics DM_SCHGraphics();
        bool DM_SCHParamBold();
        uint DM_SCHParamColor();
        string DM_SCHParamFontName();
        bool DM_SCHParamItalic();
        bool DM_SCHParamModifyText();
        int DM_SCHParamSize();
        bool DM_SCHParamStrikeOut();
        string DM_SCHParamSuffix();
        bool DM_SCHParamUnderline();
        string DM_SCHText();
        bool DM_SCHTextBold();
        uint DM_SCHTextColor();
        string DM_SCHTextFontName();
        bool DM_SCHTextItalic();
        int DM_SCHTextSize();
        bool DM_SCHTextStrikeOut();
        bool DM_SCHTextUnderline();
        bool DM_SCHUseGraphics();
        bool DM_SCHUseText();
    }
}
