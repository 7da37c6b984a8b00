// Stand-in for the host's interop enum Rt_Schematic.TIterationDepth.
namespace Rt_Schematic
{
    public enum TIterationDepth
    {
        eIterateAllLevels,
        eIterateFirstLevel,
        eFirstLevel,
        eProcessAllLevels,
        eIterateFirstLevel_OnlyChildren,
        eFoundProperChild,
        itChildren
    }
}
