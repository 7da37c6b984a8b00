// Stand-in for the host's interop interface PCBInterfaces.IPCB_CursorSnapOptions.
namespace PCBInterfaces
{
    using RT_PCB;

    /// <summary>
    /// Get and set pairs for each snapping option; snapping entities are read and written singly or
    /// as a whole TSnappingEntitySet.
    /// </summary>
    public interface IPCB_CursorSnapOptions
    {
        bool GetState_ElectricalGridEnabled();
        void SetState_ElectricalGridEnabled(bool value);
        double GetState_ElectricalGridMult();
        void SetState_ElectricalGridMult(double value);
        int GetState_ElectricalGridRange();
        void SetState_ElectricalGridRange(int value);
        bool GetState_ElectricalGridSnapToArcCenters();
        void SetState_ElectricalGridSnapToArcCenters(bool value);
        bool GetState_ElectricalGridSnapToBoardOutline();
        void SetState_ElectricalGridSnapToBoardOutline(bool value);
        bool GetState_ElectricalGridUseAllLayers();
        void SetState_ElectricalGridUseAllLayers(bool value);
        bool GetState_GridSnapEnabled();
        void SetState_GridSnapEnabled(bool value);
        bool GetState_ManualGuideSnapEnabled();
        void SetState_ManualGuideSnapEnabled(bool value);
        int GetState_NearDistance();
        void SetState_NearDistance(int value);
        bool GetState_ObjectGuideSnapEnabled();
        void SetState_ObjectGuideSnapEnabled(bool value);
        bool GetState_PointGuideEnabled();
        void SetState_PointGuideEnabled(bool value);
        bool GetState_SnappingEntity(TSnappingEntity entity);
        void SetState_SnappingEntity(TSnappingEntity entity, bool value);
        TSnappingEntitySet GetState_SnappingEntitySet();
        void SetState_SnappingEntitySet(TSnappingEntitySet value);
    }
}
