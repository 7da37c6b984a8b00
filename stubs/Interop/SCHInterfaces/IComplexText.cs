// Stand-in for the host's interop interface SCHInterfaces.IComplexText.
using Rt_Schematic;
namespace SCHInterfaces
{
    public interface IComplexText : ILabel
    {
        bool GetState_IsHidden();
        void SetState_IsHidden(bool value);
        bool GetState_Autoposition();
        void SetState_Autoposition(bool value);
        TTextHorzAnchor GetState_TextHorzAnchor();
        TTextVertAnchor GetState_TextVertAnchor();
    }
}
