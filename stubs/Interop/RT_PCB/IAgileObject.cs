// Stand-in for the host's interop interface RT_PCB.IAgileObject.
namespace RT_PCB
{
    public interface IAgileObject
    {
    }
}
