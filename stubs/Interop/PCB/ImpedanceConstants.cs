// Stand-in for the host's interop constants PCB.ImpedanceConstants.
namespace PCB
{
    public static class ImpedanceConstants
    {
    }
}
