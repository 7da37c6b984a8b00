/*
 * Describes a per-layer thermal relief change. It reuses the radius wrapper type and builds its
 * key from the command name plus the wrapper's layer name.
 */
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public class ChangeThermalReliefDataOnLayerAccumulableCommandDescriptor : BaseAccumulableCommandDescriptor
{
    private const string ChangeThermalReliefDataOnLayerAccumulableCommandName = "LayerThermalReliefData";

    public PcbLayerRadiusWrapper Wrapper { get; private set; }

    public ChangeThermalReliefDataOnLayerAccumulableCommandDescriptor(PcbLayerRadiusWrapper wrapper) 
        : base(ChangeThermalReliefDataOnLayerAccumulableCommandName)
    {
        this.Wrapper = wrapper;
    }

    protected override string GetKey()
    {
        // Same key scheme as the radius descriptor; the two differ only in the name constant
        // passed to the base constructor.
        return this.CommandName + Wrapper.LayerName;
    }
}
