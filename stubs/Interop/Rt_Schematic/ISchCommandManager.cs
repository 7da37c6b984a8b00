// Stand-in for the host's interop interface Rt_Schematic.ISchCommandManager (its members are on SCHInterfaces.ISchCommandManagerExt).
namespace Rt_Schematic
{
    public interface ISchCommandManager
    {
    }
}
