// Stand-in for the host's interop enum RT_Workspace.TChannelRoomNamingStyle.
namespace RT_Workspace
{
    public enum TChannelRoomNamingStyle
    {
        eChannelRoomNamingStyle_RoomDesignator,
        RoomNamingStyle_Pins,
        cChannelRoomNamingStyle_AllAlphanumeric,
        cChannelRoomNamingStyle_BottomAlphanumeric,
        cChannelRoomNamingStyle_BottomNumeric,
        cChannelRoomNamingStyle_Chessboard,
        cChannelRoomNamingStyle_EvenAlphanumeric,
        PhysicalDesignator_LogicalComponentName,
        LogicalComponentName_PhysicalDesignator
    }
}
