// Stand-in for the host's interop interface SCHInterfaces.ISchPowerObject.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ISchPowerObject : ILabel
    {
        bool GetState_ShowNetName();
        TPowerObjectStyle GetState_Style();
        bool IsBusObject();
    }
}
