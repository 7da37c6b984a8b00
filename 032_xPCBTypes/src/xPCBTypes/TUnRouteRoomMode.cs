/*
 * Byte enum with fixed values 0 to 2; its default is eUnRouteRoomMode_FullConnections.
 */
namespace xPCBTypes;

public enum TUnRouteRoomMode : byte
{
    eUnRouteRoomMode_FullConnections = 0,
    eUnRouteRoomMode_TouchingPartsOfConnections = 1,
    eUnRouteRoomMode_ContainedPartsOfConnections = 2,
}
