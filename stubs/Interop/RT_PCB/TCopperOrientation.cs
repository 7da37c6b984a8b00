// Stand-in for the host's interop enum RT_PCB.TCopperOrientation.
namespace RT_PCB
{
    public enum TCopperOrientation
    {
        eBottomUp,
        eTopDown
    }
}
