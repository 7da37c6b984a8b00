// Stand-in for the host's interop interface SCHInterfaces.IJunction.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface IJunction : IGraphicalObject
    {
        TSize GetState_Size();
        bool GetState_Locked();
    }
}
