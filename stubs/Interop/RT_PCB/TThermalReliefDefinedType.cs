// Stand-in for the host's interop enum RT_PCB.TThermalReliefDefinedType.
namespace RT_PCB
{
    public enum TThermalReliefDefinedType
    {
        eThermalReliefType_Rule,
        eThermalReliefType_User,
        eThermalReliefType_Default,
        cvCustomThermalRelief,
        cvDefaultThermalRelief,
        ThReliefDefined_Custom,
        eCustomThermalRelief,
        eDefaultThermalRelief,
        eThermalReliefDefinedType_Custom,
        eSpecifyManual
    }
}
