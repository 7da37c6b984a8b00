// Stand-in for the host's interop enum PCB.TUnit.
namespace PCB
{
    public enum TUnit
    {
        eMIL
    }
}
