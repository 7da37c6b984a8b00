// Stand-in for the host's interop enum RT_PCB.TViaStructureType.
namespace RT_PCB
{
    public enum TViaStructureType
    {
        Blind,
        Buried,
        Tented,
        TentedCapped,
        TentedCovered,
        eViaCovered,
        eViaDouble,
        eViaDoubleCloseEnded,
        eViaFilled,
        eViaFilledCoveredSingleSided,
        eViaNone,
        eViaPluggedCoveredSingleSided,
        eViaPluggedSingleSided,
        eViaSingleSided,
        eViaSingleSidedCloseEnded,
        eViaStructure_1A_Tenting,
        eViaStructure_1B_Tenting,
        eViaStructure_2A_TentingAndCovering,
        eViaStructure_2B_TentingAndCovering,
        eViaStructure_3A_Plugging,
        eViaStructure_3B_Plugging,
        eViaStructure_4A_PluggingAndCovering,
        eViaStructure_4B_PluggingAndCovering,
        eViaStructure_5_Filling,
        eViaStructure_6A_FillingAndCovering,
        eViaStructure_6B_FillingAndCovering,
        eViaStructure_7_FillingAndCapping,
        eViaStructure_None,
        eViaStructure_Single,
        eViaStructure_Stacked
    }
}
