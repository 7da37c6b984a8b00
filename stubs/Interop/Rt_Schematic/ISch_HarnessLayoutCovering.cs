// Stand-in for the host's interop interface Rt_Schematic.ISch_HarnessLayoutCovering.
namespace Rt_Schematic
{
    public interface ISch_HarnessLayoutCovering : ISch_GraphicalObject
    {
        ISch_BasicContainer GetState_SchBasicContainer();
        int GetState_ItemsCount();
        ISch_HarnessLayoutCoveringItem GetState_Item(int index);
        TSize GetState_BorderSize();
        void SetState_BorderSize(TSize value);
        bool GetState_Transparent();
        void SetState_Transparent(bool value);
        THarnessBrush GetState_Brush();
        void SetState_Brush(THarnessBrush value);
        RT_Workspace.TComponentKind GetState_ComponentKind();
        void SetState_ComponentKind(RT_Workspace.TComponentKind value);
        byte GetState_Thickness();
        void SetState_Thickness(byte value);
        long GetState_PhysicalStartPointDistance();
        void SetState_PhysicalStartPointDistance(long value);
        long GetState_PhysicalEndPointDistance();
        void SetState_PhysicalEndPointDistance(long value);
        long GetState_PhysicalLength();
    }
}
