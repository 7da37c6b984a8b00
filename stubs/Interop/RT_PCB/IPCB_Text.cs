// Stand-in for the host's interop interface RT_PCB.IPCB_Text.
namespace RT_PCB
{
    public interface IPCB_Text : IPCB_Primitive
    {
        string GetState_Text();
        int GetState_XLocation();
        int GetState_YLocation();
        void SetState_Text(string value);
        void SetState_XLocation(int value);
        void SetState_YLocation(int value);
        void SetState_Size(int value);
        void SetState_Width(int value);
        void SetState_Rotation(double value);
        void SetState_Mirror(bool value);
        int GetState_Size();
        double GetState_Rotation();
        void SetState_Board(IPCB_Board board);
        TTextKind GetState_TextKind();
        void SetState_TextKind(TTextKind value);
        int GetState_Width();
        bool GetState_Bold();
        void SetState_Bold(bool value);
        bool GetState_Italic();
        void SetState_Italic(bool value);
        bool GetState_Inverted();
        void SetState_Inverted(bool value);
        int GetState_TTFOffsetFromInvertedRect();
        void SetState_TTFOffsetFromInvertedRect(int value);
        int GetState_InvertedTTTextBorder();
        void SetState_InvertedTTTextBorder(int value);
        byte GetState_FontID();
        void SetState_FontID(byte value);
        string GetState_FontName();
        void SetState_FontName(string value);
        void SetState_FontID(int value);
        string GetState_BarCodeFontName();
        void SetState_BarCodeFontName(string value);
        int GetState_BarCodeFullHeight();
        void SetState_BarCodeFullHeight(int value);
        int GetState_BarCodeFullWidth();
        void SetState_BarCodeFullWidth(int value);
        bool GetState_BarCodeInverted();
        void SetState_BarCodeInverted(bool value);
        TBarcodeKind GetState_BarCodeKind();
        void SetState_BarCodeKind(TBarcodeKind value);
        int GetState_BarCodeMinPixelSize();
        void SetState_BarCodeMinPixelSize(int value);
        int GetState_BarCodeMinWidth();
        void SetState_BarCodeMinWidth(int value);
        TBarcodeRenderMode GetState_BarCodeRenderMode();
        void SetState_BarCodeRenderMode(TBarcodeRenderMode value);
        bool GetState_BarCodeShowText();
        void SetState_BarCodeShowText(bool value);
        int GetState_BarCodeXMargin();
        void SetState_BarCodeXMargin(int value);
        int GetState_BarCodeYMargin();
        void SetState_BarCodeYMargin(int value);
        TTextBorderSpaceType GetState_BorderSpaceType();
        void SetState_BorderSpaceType(TTextBorderSpaceType value);
        bool GetState_Mirror();
        bool GetState_Multiline();
        void SetState_Multiline(bool value);
        TTextAutoposition GetState_MultilineTextAutoPosition();
        void SetState_MultilineTextAutoPosition(TTextAutoposition value);
        bool Mirror { get; set; }
        int MultilineTextHeight { get; set; }
        int GetState_MultilineTextHeight();
        void SetState_MultilineTextHeight(int value);
        int GetState_MultilineTextWidth();
        void SetState_MultilineTextWidth(int value);
        int GetState_TTFTextHeight();
        void SetState_TTFTextHeight(int value);
        int GetState_TTFTextWidth();
        void SetState_TTFTextWidth(int value);
        bool IsComment();
        bool IsDesignator();
        void SetState_DisableSpecialStringConversion(bool value);
    }
}
