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
    }
}
