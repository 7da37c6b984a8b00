// Stand-in for the host's interop enum RT_PCB.TDesignatorDisplayMode.
namespace RT_PCB
{
    public enum TDesignatorDisplayMode
    {
        eDesignatorDisplayName,
        eDesignatorDisplaySourceDesignator,
        ePhysicalDesignators,
        eLogicalDesignators
    }
}
