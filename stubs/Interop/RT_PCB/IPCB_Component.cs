// Stand-in for the host's interop interface RT_PCB.IPCB_Component.
namespace RT_PCB
{
    public interface IPCB_Component : IPCB_Group
    {
        IPCB_Text GetState_Name();
        IPCB_Text GetState_Comment();
        bool GetState_NameOn();
        bool GetState_CommentOn();
        string GetState_Pattern();
        int GetState_XLocation();
        int GetState_YLocation();
        double GetState_Rotation();
        string GetState_SourceUniqueId();
        string GetState_SourceCompDesignItemID();
        string GetState_SourceDescription();
        bool ReferencePointOutsideArea();
        void SetState_XLocation(int value);
        void SetState_YLocation(int value);
        void RotateAroundXY(int x, int y, double angle);
        void MoveToXY(int x, int y);
        void SetState_Rotation(double value);
        int GetState_Height();
        void SetState_Height(int value);
        RT_Workspace.TComponentKind GetState_ComponentKind();
        void SetState_ComponentKind(RT_Workspace.TComponentKind value);
        bool GetState_PrimitiveLock();
        void SetState_PrimitiveLock(bool value);
        bool GetState_LockStrings();
        void SetState_LockStrings(bool value);
        void SetState_NameOn(bool value);
        void SetState_CommentOn(bool value);
        void SetState_SourceDescription(string value);
        bool GetState_EnablePinSwapping();
        void SetState_EnablePinSwapping(bool value);
        bool GetState_EnablePartSwapping();
        void SetState_EnablePartSwapping(bool value);
        string GetState_SourceHierarchicalPath();
        void SetState_SourceHierarchicalPath(string value);
        string GetState_SourceDesignator();
        void SetState_SourceDesignator(string value);
        TTextAutoposition GetState_NameAutoPos();
        void SetState_NameAutoPos(TTextAutoposition value);
        TTextAutoposition GetState_CommentAutoPos();
        void SetState_CommentAutoPos(TTextAutoposition value);
        string GetState_VaultGUID();
        string GetState_SourceComponentLibrary();
        string GetState_SourceLibReference();
        string GetState_ItemGUID();
        string GetState_ItemRevisionGUID();
        void SetState_SourceUniqueId(string value);
        uint GetState_ChannelOffset();
        void SetState_ChannelOffset(uint value);
        void SetState_Pattern(string value);
        string GetState_SourceFootprintLibrary();
        void SetState_SourceFootprintLibrary(string value);
        string GetState_FootprintDescription();
        void SetState_FootprintDescription(string value);
        void SetState_XSizeYSize();
        bool IsConfigurableFootprint();
        void ShowLibraryInExplorer();
        string GetState_Description();
        void ChangeAutopositionNameComment();
        void ChangeCommentAutoposition(TTextAutoposition value);
        void ChangeNameAutoposition(TTextAutoposition value);
    }
}
