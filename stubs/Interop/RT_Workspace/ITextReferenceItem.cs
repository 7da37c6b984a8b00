// Stand-in for the host's interop interface RT_Workspace.ITextReferenceItem.
using rt_basic;
namespace RT_Workspace
{
    public interface ITextReferenceItem
    {
        TRect GetState_Rect();
        Basic.TPoint GetState_TextPos();
        string GetState_Text();
        string GetState_CrossProbe();
        bool GetState_IsText();
        bool GetState_Error();
        TWorkspaceObjectId GetState_ObjectId();
        string GetState_SchHandle();
    }
}
