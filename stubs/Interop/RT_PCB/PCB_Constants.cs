// Stand-in for the host's interop constants RT_PCB.PCB_Constants.
namespace RT_PCB
{
    public static class PCB_Constants
    {
    }
}
