// Stand-in for the host's interop enum RT_PCB.TPadViaThermalReliefDataType.
namespace RT_PCB
{
    public enum TPadViaThermalReliefDataType
    {
        ePadViaDefault,
        eCustom,
        eViaThermalReliefData_Default
    }
}
