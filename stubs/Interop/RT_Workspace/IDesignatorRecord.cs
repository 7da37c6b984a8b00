// Stand-in for the host's interop interface RT_Workspace.IDesignatorRecord.
namespace RT_Workspace
{
    public interface IDesignatorRecord
    {
        string GetLogicalDesignator();
        string GetPhysicalDesignator();
        string GetUniqueID();
        bool GetPhysicalDesignatorLocked();
    }
}
