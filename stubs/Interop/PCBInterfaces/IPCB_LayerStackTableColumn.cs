// Stand-in for the host's interop interface PCBInterfaces.IPCB_LayerStackTableColumn.
namespace PCBInterfaces
{
    public interface IPCB_LayerStackTableColumn
    {
        bool CanHide();
        bool CanShow();
        bool CanMoveDown();
        bool CanMoveUp();
        void MoveDown();
        void MoveUp();
        bool GetState_Autosize();
        void SetState_Autosize(bool value);
        string GetState_Caption();
        void SetState_Caption(string value);
        RT_PCB.TTextAlignment GetState_CellAlignment();
        void SetState_CellAlignment(RT_PCB.TTextAlignment value);
        void SetState_HeaderAlignment(RT_PCB.TTextAlignment value);
        int GetState_Index();
        bool GetState_Visible();
        void SetState_Visible(bool value);
        int GetState_Width();
        void SetState_Width(int value);
        System.IntPtr I_ObjectAddress();
    }
}
