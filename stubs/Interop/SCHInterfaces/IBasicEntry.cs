// Stand-in for the host's interop interface SCHInterfaces.IBasicEntry.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface IBasicEntry : IGraphicalObject
    {
        int GetState_DistanceFromTop();
        TBusTextStyle GetState_TextStyle();
        uint GetState_TextColor();
        TLeftRightSide GetState_Side();
        bool IsVertical();
        IRectangularEntryContainer GetState_OwnerEntryContainer();
        bool GetState_HarnessTypeInferred();
        void SetState_HarnessTypeInferred(bool value);
    }
}
