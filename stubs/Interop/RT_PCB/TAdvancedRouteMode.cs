// Stand-in for the host's interop enum RT_PCB.TAdvancedRouteMode.
namespace RT_PCB
{
    public enum TAdvancedRouteMode
    {
        ARAutoRouteCurrentLayer,
        ARAutoRouteMultiLayer,
        ARHugAndPushObstacle,
        ARIgnoreObstacle,
        ARPushObstacle,
        ARStopAtFirstObstacle,
        ARWalkAroundObstacle,
        Conflict_Maintain,
        Conflict_MaintainLength,
        Conflict_MaintainTopology,
        eRouteMode_Walkaround,
        eRouteMode_WalkaroundLowestCost
    }
}
