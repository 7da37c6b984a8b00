// Stand-in for the host's interop interface SCHInterfaces.ISCH_GraphicalViewInterface.
namespace SCHInterfaces
{
    public interface ISCH_GraphicalViewInterface : RT_ClientServerInterface.IServerDocumentView
    {
        void PresentToDC(System.IntPtr dc, rt_basic.TRect rect, int x1, int y1, int x2, int y2);
        Rt_Schematic.TMyRect GetState_VirtualRect();
        string GetState_PhysicalSheetName();
        void SetFocus();
        IObjectGraphicalEditor ObjectEditor();
        void UpdateLogicalCursorPosition();
        int GetState_CursorX();
        int GetState_CursorY();
        ICommandRunner CmdRunner();
        ISchHitTest GetPopupMenuHitTest();
        int GetState_ContextMenuObjectsCount(Rt_Schematic.TObjectId objectId);
        rt_basic.TLocation GetState_Cursor();
        int GetState_CursorClickPositionX();
        int GetState_CursorClickPositionY();
        double GetState_ZoomFactor();
        void SetState_ZoomFactor(double zoomFactor);
        void Redraw();
        void SetState_PhysicalCursorXY(int x, int y);
        void ZoomIn();
        void ZoomOut();
        void ZoomPan();
        void FullUpdate();
    }
}
