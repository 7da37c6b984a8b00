// Stand-in for the host's interop interface SCHInterfaces.ISchPort.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ISchPort
    {
        int GetState_Width();
        uint GetState_TextColor();
        TPortArrowStyle GetState_Style();
        TPortIO GetState_IOType();
        int GetState_Height();
        TSize GetState_BorderWidth();
        bool GetState_AutoSize();
        THorizontalAlign GetState_Alignment();
        bool IsVertical();
        string GetState_HarnessType();
        void SetState_HarnessType(string value);
        bool GetState_HarnessTypeInferred();
        void SetState_HarnessTypeInferred(bool value);
        bool GetState_IsHarnessObject();
        void SetState_IsHarnessObject(bool value);
        uint GetState_HarnessColor();
        void SetState_HarnessColor(uint value);
        void GraphicallyInvalidate();
        TPortConnectedEnd GetState_ConnectedEnd();
        void SetState_ConnectedEnd(TPortConnectedEnd value);
        ISchParameter GetState_ParameterByName(string name);
    }
}
