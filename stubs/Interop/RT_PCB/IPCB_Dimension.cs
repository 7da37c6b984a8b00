// Stand-in for the host's interop interface RT_PCB.IPCB_Dimension.
namespace RT_PCB
{
    public interface IPCB_Dimension : IPCB_Group
    {
        string GetState_FontName();
        void SetState_FontName(string value);
        int GetState_ArrowLength();
        void SetState_ArrowLength(int value);
        int GetState_ArrowLineWidth();
        void SetState_ArrowLineWidth(int value);
        TDimensionArrowPosition GetState_ArrowPosition();
        void SetState_ArrowPosition(TDimensionArrowPosition value);
        int GetState_ArrowSize();
        void SetState_ArrowSize(int value);
        bool GetState_Bold();
        void SetState_Bold(bool value);
        int GetState_ExtensionLineWidth();
        void SetState_ExtensionLineWidth(int value);
        int GetState_ExtensionOffset();
        void SetState_ExtensionOffset(int value);
        int GetState_ExtensionPickGap();
        void SetState_ExtensionPickGap(int value);
        bool GetState_Italic();
        void SetState_Italic(bool value);
        TDimensionUnit GetState_TextDimensionUnit();
        void SetState_TextDimensionUnit(TDimensionUnit value);
        int GetState_TextFont();
        void SetState_TextFont(int value);
        string GetState_TextFormat();
        void SetState_TextFormat(string value);
        int GetState_TextGap();
        void SetState_TextGap(int value);
        int GetState_TextHeight();
        void SetState_TextHeight(int value);
        int GetState_TextLineWidth();
        void SetState_TextLineWidth(int value);
        TDimensionTextPosition GetState_TextPosition();
        void SetState_TextPosition(TDimensionTextPosition value);
        int GetState_TextPrecision();
        void SetState_TextPrecision(int value);
        string GetState_TextPrefix();
        void SetState_TextPrefix(string value);
        string GetState_TextSuffix();
        void SetState_TextSuffix(string value);
        bool GetState_UseTTFonts();
        void SetState_UseTTFonts(bool value);
    }
}
