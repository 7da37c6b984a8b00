// Stand-in for the host's interop interface Rt_Schematic.IComponentInfo: what a library index tells of one component.
namespace Rt_Schematic
{
    public interface IComponentInfo
    {
    }
}
