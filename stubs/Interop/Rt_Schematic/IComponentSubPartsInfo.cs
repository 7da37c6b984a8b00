// Stand-in for the host's interop interface Rt_Schematic.IComponentSubPartsInfo: the sub-parts of a component, handed between the host and the external data access.
namespace Rt_Schematic
{
    public interface IComponentSubPartsInfo
    {
        int GetState_SubPartsHandlesCount();
        void RemoveSubPartHandle(string handle);
    }
}
