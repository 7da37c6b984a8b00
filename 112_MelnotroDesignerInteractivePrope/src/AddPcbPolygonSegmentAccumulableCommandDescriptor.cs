/*
 * Describes an add-segment command that carries a polygon edge wrapper and builds its key from the
 * command name plus the caller's operation key, so the key depends on that string rather than on
 * the edge.
 */
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public class AddPcbPolygonSegmentAccumulableCommandDescriptor : BaseAccumulableCommandDescriptor
{
    private string operationKey;

    public PcbPolyEdgeInterfaceWrapper Wrapper { get; }

    public AddPcbPolygonSegmentAccumulableCommandDescriptor(string operationKey, PcbPolyEdgeInterfaceWrapper wrapper)
        : base("AddSegment")
    {
        Wrapper = wrapper;
        this.operationKey = operationKey;
    }

    protected override string GetKey()
    {
        // Two instances created with the same operation key produce the same key, even when their
        // wrappers differ.
        return CommandName + operationKey;
    }
}
