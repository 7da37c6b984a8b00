// Stand-in for the host's interop interface PCBInterfaces.IPCB_DrillTableColumns.
namespace PCBInterfaces
{
    public interface IPCB_DrillTableColumns
    {
        IPCB_DrillTableColumn Add(RT_PCB.TDrillTableColumnType columnType);
        bool CanMoveDown(IPCB_DrillTableColumn column);
        bool CanMoveUp(IPCB_DrillTableColumn column);
        void MoveDown(IPCB_DrillTableColumn column);
        void MoveUp(IPCB_DrillTableColumn column);
        int GetState_Count();
        IPCB_DrillTableColumn GetState_Item(int index);
        int IndexOf(IPCB_DrillTableColumn column);
        void Remove(IPCB_DrillTableColumn column);
    }
}
