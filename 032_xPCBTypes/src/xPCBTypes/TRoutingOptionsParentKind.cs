/*
 * Byte enum with fixed values 0 to 6, so stored numbers stay stable.
 */
namespace xPCBTypes;

public enum TRoutingOptionsParentKind : byte
{
    ePCBPreferences = 0,
    eInteractiveRouter = 1,
    eSmartRouter = 2,
    eMultiRouter = 3,
    eDrag = 4,
    eDragVia = 5,
    eDiffPairRouter = 6,
}
