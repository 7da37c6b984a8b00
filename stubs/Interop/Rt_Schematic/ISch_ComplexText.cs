// Stand-in for the host's interop interface Rt_Schematic.ISch_ComplexText.
namespace Rt_Schematic
{
    public interface ISch_ComplexText : ISch_Label
    {
        bool GetState_IsHidden();
        TTextHorzAnchor GetState_TextHorzAnchor();
        bool GetState_Autoposition();
        TTextVertAnchor GetState_TextVertAnchor();
        void SetState_Autoposition(bool value);
    }
}
