// Stand-in for the host's interop interface PCBInterfaces.IPCB_DrillTableColumn.
namespace PCBInterfaces
{
    /// <summary>
    /// A drill table column's caption, sort, alignment and width; SetState_Width takes object.
    /// </summary>
    public interface IPCB_DrillTableColumn
    {
        bool ColumnAssigned();
        string GetState_Caption();
        void SetState_Caption(string value);
        int GetState_ColumnIndex();
        RT_PCB.TDrillTableColumnType GetState_ColumnType();
        bool GetState_SortAsc();
        void SetState_SortAsc(bool value);
        int GetState_SortIndex();
        void SetState_SortIndex(int value);
        bool GetState_Sorted();
        void SetState_Sorted(bool value);
        RT_PCB.TTextAlignment GetState_TextAlignment();
        void SetState_TextAlignment(RT_PCB.TTextAlignment value);
        int GetState_Width();
        void SetState_Width(object value);
    }
}
