// Stand-in for the host's interop interface PCBInterfaces.IPCB_LayerStackTable.
namespace PCBInterfaces
{
    public interface IPCB_LayerStackTable : RT_PCB.IPCB_SmartUnionObject, RT_PCB.IPCB_Primitive
    {
        void Invalidate();
        RT_PCB.IPCB_Text GetState_UseFont();
        RT_PCB.TSmartUnionAlignmentType GetState_Alignment();
        void SetState_Alignment(RT_PCB.TSmartUnionAlignmentType value);
        int GetState_BoardMapScale();
        void SetState_BoardMapScale(int value);
        IPCB_LayerStackTableColumns GetState_Columns();
        bool GetState_IsDrawMap();
        void SetState_IsDrawMap(bool value);
        int GetState_LineWidth();
        void SetState_LineWidth(int value);
        double GetState_Rotation();
        void SetState_Rotation(double value);
        bool GetState_ShowTotalThickness();
        void SetState_ShowTotalThickness(bool value);
        RT_PCB.TUnit GetState_Units();
        void SetState_Units(RT_PCB.TUnit value);
        int GetState_X1Location();
        int GetState_Y1Location();
        void MoveToXY(int x, int y);
    }
}
