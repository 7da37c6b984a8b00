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
    }
}
