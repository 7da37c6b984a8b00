// Stand-in for the host's interop interface SCHInterfaces.ITextFrame.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ITextFrame
    {
        bool GetState_ClipToRect();
        bool GetState_ShowBorder();
        bool GetState_WordWrap();
        uint GetState_TextColor();
        THorizontalAlign GetState_Alignment();
    }
}
