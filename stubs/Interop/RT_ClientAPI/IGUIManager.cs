// Stand-in for the host's interop interface RT_ClientAPI.IGUIManager.

namespace RT_ClientAPI
{
    public interface IGUIManager
    {
        bool GetPanelIsVisibleInAnyForm(string panelName);
        bool GetPanelIsOpen(string panelName);
        void SetPanelVisibleInCurrentForm(string panelName, bool visible);
        rt_basic.IInterfaceList GetActionListFromTree(string treeName);
        void BeginDragDrop(RT_DragDrop.IDragDropObject dragDropObject);
        bool IsPanelVisibleInCurrentForm(string panelName);
        rt_basic.TRect GetInUseUserRect(RT_ClientServerInterface.IServerDocumentView view, string userName);
        bool AddKeyToBuffer(int key, bool alt, bool shift, bool ctrl);
        void LaunchCurrentHotkey();
        bool IsPanelValidInCurrentForm(string panelName);
        System.IntPtr GetCurrentFormHandle();
    }
}
