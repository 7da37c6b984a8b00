// Stand-in for the host's interop interface RT_Workspace.IECO: the engineering change order sink of a document.
namespace RT_Workspace
{
    public interface IECO
    {
        void DM_Begin();
        void DM_End();
        bool DM_AddObject(TECO_Mode mode, IDMObject referenceObject);
        bool DM_RemoveObject(TECO_Mode mode, IDMObject objectToRemove);
        bool DM_AddMemberToObject(TECO_Mode mode, IDMObject referenceMember, IDMObject referenceParent, IDMObject targetParent);
        bool DM_RemoveMemberFromObject(TECO_Mode mode, IDMObject memberObject, IDMObject parentObject);
        bool DM_ChangeObject(TECO_Mode mode, RT_SchDataModel.TModificationKind kind, IDMObject objectToChange, IDMObject referenceObject, SCHInterfaces.IUpdateParameterOptions updateParameterOptions);
    }
}
