// Stand-in for the host's interop enum Rt_Schematic.TObjectCreationMode.
namespace Rt_Schematic
{
    public enum TObjectCreationMode
    {
        eCreate_Default
    }
}
