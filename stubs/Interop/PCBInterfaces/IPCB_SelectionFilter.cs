// Stand-in for the host's interop interface PCBInterfaces.IPCB_SelectionFilter.
namespace PCBInterfaces
{
    public interface IPCB_SelectionFilter
    {
        bool GetState_Enabled();
        void SetState_Enabled(bool value);
        bool IsSelectionAllowed(RT_PCB.IPCB_Primitive primitive);
        int GetState_SelectionObjectsCount();
        IPCB_SelectionObject GetState_SelectionObjects(int index);
        bool GetIsSelectable(int objectId);
        void SetIsSelectable(int objectId, bool value);
        void SetIsSelectableForAll(bool value);
        RT_ThreeStatesSettingStorage.IUserThreeStatesSettingStorage GetState_ThreeStatesSettings();
    }
}
