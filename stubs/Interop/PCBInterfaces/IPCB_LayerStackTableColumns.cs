// Stand-in for the host's interop interface PCBInterfaces.IPCB_LayerStackTableColumns.
namespace PCBInterfaces
{
    public interface IPCB_LayerStackTableColumns
    {
        int GetCount();
        IPCB_LayerStackTableColumn GetColumnByIndex_IPCB_LayerStackTableColumns(int index);
    }
}
