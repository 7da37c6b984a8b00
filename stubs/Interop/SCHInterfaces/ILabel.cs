// Stand-in for the host's interop interface SCHInterfaces.ILabel.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ILabel : IGraphicalObject
    {
        TRotationBy90 GetState_Orientation();
        TTextJustification GetState_Justification();
        bool GetState_IsMirrored();
        bool CanDisplaySuperScript();
        string GetState_DisplayString();
        TRotationBy90 GetState_DrawOrientation();
        int GetState_FontId();
        bool GetState_IsMouseOver();
        string GetState_SuperScriptDisplayString();
        int GetState_SuperscriptFontId();
        string GetState_SuperscriptString();
        string GetState_Text();
        string GetState_Url();
        void SetState_Orientation(TRotationBy90 value);
        void SetState_FontId(int value);
        void SetState_Justification(TTextJustification value);
        void UpDateFontFromOrientation();
        void CopyTo_DisplayAttributes(ILabel label);
    }
}
