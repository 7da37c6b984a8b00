// Stand-in for the host's interop enum Rt_Schematic.TEDAObjectId.
namespace Rt_Schematic
{
    public enum TEDAObjectId
    {
        // Outside TObjectId's range, so a cast to TObjectId names no schematic object of its own.
        c_Jumper = 1000
    }
}
