// Stand-in for the host's interop enum RT_PCB.TNetTopology.
namespace RT_PCB
{
    public enum TNetTopology
    {
        eTopology_Shortest,
        eTopology_Horizontal,
        eTopology_Vertical,
        eTopology_Daisy_Simple,
        eTopology_Daisy_MidDriven,
        eTopology_Daisy_Balanced,
        eTopology_Starburst
    }
}
