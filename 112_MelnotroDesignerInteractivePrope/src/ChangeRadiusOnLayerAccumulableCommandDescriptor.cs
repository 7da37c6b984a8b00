/*
 * Describes a per-layer radius change; the wrapper supplies the layer, and the key is the command
 * name followed by that layer's name.
 */
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public class ChangeRadiusOnLayerAccumulableCommandDescriptor : BaseAccumulableCommandDescriptor
{
    private const string ChangeRadiusOnLayerAccumulableCommandName = "LayerRadius";

    public PcbLayerRadiusWrapper Wrapper { get; private set; }

    public ChangeRadiusOnLayerAccumulableCommandDescriptor(PcbLayerRadiusWrapper wrapper) : base(ChangeRadiusOnLayerAccumulableCommandName)
    {
        this.Wrapper = wrapper;
    }

    protected override string GetKey()
    {
        // The key varies only with LayerName. Two descriptors for the same layer name yield
        // identical keys, whatever other values their wrappers hold.
        return this.CommandName + Wrapper.LayerName;
    }
}
