// Stand-in for the host's interop interface Rt_Schematic.ISch_Label.
namespace Rt_Schematic
{
    public interface ISch_Label : ISch_GraphicalObject
    {
        TTextJustification GetState_Justification();
        int GetState_FontId();
        bool GetState_IsMirrored();
        string GetState_Text();
        void SetState_Text(string value);
        TRotationBy90 GetState_Orientation();
        void SetState_Orientation(TRotationBy90 value);
        void SetState_Justification(TTextJustification value);
        void SetState_IsMirrored(bool value);
        void SetState_FontId(int value);
        string GetState_Formula();
    }
}
