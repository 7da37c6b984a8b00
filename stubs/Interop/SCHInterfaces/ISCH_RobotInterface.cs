// Stand-in for the host's interop interface SCHInterfaces.ISCH_RobotInterface and its robot message kinds.
namespace SCHInterfaces
{
    public interface ISCH_RobotInterface
    {
        enum RobotType
        {
            eRobotType_StartModify,
            eRobotType_EndModify,
            eRobotType_AbortModify
        }
    }
}
