// Stand-in for the host's interop interface SCHInterfaces.IParameterSet.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface IParameterSet
    {
        TParameterSetStyle GetState_Style();
        TRotationBy90 GetState_Orientation();
        void OffsetParameters_Default();
    }
}
