// Stand-in for the host's interop interface RT_Workspace.IReferenceObjectManager.
namespace RT_Workspace
{
    public interface IReferenceObjectManager
    {
        string GetJsonByReferenceObject(IReferenceObject referenceObject);
        void JumpToObject(string json);
        int GetAvailableObjectTypesCount();
        TWorkspaceObjectId GetAvailableObjectType(int index);
        int GetReferenceObjectsCount(TWorkspaceObjectId referenceObjectTypeId);
        IReferenceObject GetReferenceObject(TWorkspaceObjectId referenceObjectTypeId, int index);
    }
}
