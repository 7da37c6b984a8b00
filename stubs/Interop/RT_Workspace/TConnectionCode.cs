// Stand-in for the host's interop enum RT_Workspace.TConnectionCode.
namespace RT_Workspace
{
    public enum TConnectionCode
    {
        eConnectionNone,
        eConn_NetLabel,
        eConn_PinBidirectional,
        eConn_PinHiZ,
        eConn_PinIn,
        eConn_PinOpenCollector,
        eConn_PinOpenEmitter,
        eConn_PinOut,
        eConn_PinPassive,
        eConn_PinPower,
        eConn_PortBidirectional,
        eConn_PortIn,
        eConn_PortOut,
        eConn_SheetEntryBidirectional,
        eConn_SheetEntryIn,
        eConn_SheetEntryOut
    }
}
