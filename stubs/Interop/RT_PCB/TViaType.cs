// Stand-in for the host's interop enum RT_PCB.TViaType.
namespace RT_PCB
{
    public enum TViaType
    {
        eViaType_Skip
    }
}
