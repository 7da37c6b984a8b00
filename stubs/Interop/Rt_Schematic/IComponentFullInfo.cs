// Stand-in for the host's interop interface Rt_Schematic.IComponentFullInfo: a component's library index entry with its parameters.
namespace Rt_Schematic
{
    public interface IComponentFullInfo : IComponentInfo
    {
    }
}
