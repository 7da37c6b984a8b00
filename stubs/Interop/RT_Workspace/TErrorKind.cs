// Stand-in for the host's interop enum RT_Workspace.TErrorKind.
namespace RT_Workspace
{
    public enum TErrorKind
    {
        eError_AlternateItemPairFail,
        eError_AlternateItemFail,
        eError_DesignatorNotUniqueInPhysicalSheet_Or_NotUniqueInProject,
        eErrorKind_None,
        NoError = eErrorKind_None,
        UnconnectedLine,
        DIFFERENT_CONNECTIONS_ON_NET,
        MULTIPLE_CONNECTIONS_ON_NET,
        eErcNoCompPin,
        eBusIndexOutOfRange,
        bNetBusIndexRangeInvalid,
        bNetBusIndexError,
        bCompReferenceIsEmpty
    }
}
