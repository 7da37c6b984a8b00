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
        eConn_SheetEntryOut,
        eConnectionCode_Pad_Net,
        eConnectionCode_Pad_Bridge,
        eConnectionCode_Pad_OpenStub,
        eConnectionCode_Pad_Net_OpenStub,
        eConnectionCode_Pad_InPlane,
        eConnectionCode_Pad_PowerPlane,
        eConnectionCode_Pad_Embedded,
        eConnectionCode_Pad_NeckReliefs,
        eConnectionCode_PadTrack_InPlane,
        eConnectionCode_PadTrack_OpenStub,
        eConnectionCode_PadTrack_Bridge,
        eConnectionCode_PadTrack_Union,
        eConnectionCode_Strip_InPlane,
        eConnectionCode_Strip_OpenStub,
        eConnectionCode_Strip_Bridge,
        eConnectionCode_Strip_Union,
        eConnectionCode_UNC,
        DX_UnspecifiedPort,
        DX_UnspecifiedSheetEntry,
        // The code a lone item is matched against: the ERC matrix column that rates unconnected items.
        ccNone = eConn_NetLabel,
        crNone = eConnectionNone,
        PRI_NONE = eConnectionNone,
        Link = eConnectionNone
    }
}
