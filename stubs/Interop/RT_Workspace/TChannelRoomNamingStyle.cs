// Stand-in for the host's interop enum RT_Workspace.TChannelRoomNamingStyle.
namespace RT_Workspace
{
    public enum TChannelRoomNamingStyle
    {
        eChannelRoomNamingStyle_RoomDesignator,
        RoomNamingStyle_Pins
    }
}
