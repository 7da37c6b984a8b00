// Stand-in for the system-design editor's RT_SystemDesign.ECO.TSdConnectionType.
namespace RT_SystemDesign.ECO
{
    public enum TSdConnectionType
    {
        sdctLink,
        sdctOption,
        sdctHarness,
        sdctCable,
        eConnectionUnknown,
        eConnectionDirect,
        eConnectionOppositePair,
        eConnectionSamePair,
        eConnectionHarness,
        eConnectionCable
    }
}
