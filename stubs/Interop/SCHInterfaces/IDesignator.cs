// Stand-in for the host's interop interface SCHInterfaces.IDesignator.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface IDesignator
    {
        bool GetState_IsHidden();
        bool GetState_Autoposition();
        string GetState_Text();
    }
}
