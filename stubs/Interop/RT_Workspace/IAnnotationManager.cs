// Stand-in for the host's interop interface RT_Workspace.IAnnotationManager.
namespace RT_Workspace
{
    public interface IAnnotationManager
    {
        int GetDesignatorRecordCount();
        IDesignatorRecord GetDesignatorRecords(int index);
        int GetSheetNumberRecordCount();
        ISheetNumberRecord GetSheetNumberRecords(int index);
    }
}
