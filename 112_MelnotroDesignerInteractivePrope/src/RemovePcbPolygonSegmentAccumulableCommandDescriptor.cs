/*
 * Describes a remove-segment command holding an edge wrapper. Its key is the command name plus the
 * supplied operation key, which mirrors the add-segment descriptor.
 */
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public class RemovePcbPolygonSegmentAccumulableCommandDescriptor : BaseAccumulableCommandDescriptor
{
    private string operationKey;

    public PcbPolyEdgeInterfaceWrapper Wrapper { get; }

    public RemovePcbPolygonSegmentAccumulableCommandDescriptor(string operationKey, PcbPolyEdgeInterfaceWrapper wrapper)
        : base("RemoveSegment")
    {
        Wrapper = wrapper;
        this.operationKey = operationKey;
    }

    protected override string GetKey()
    {
        // Removals that share an operation key produce equal keys regardless of which edge each
        // one targets.
        return CommandName + operationKey;
    }
}
