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
    }
}
