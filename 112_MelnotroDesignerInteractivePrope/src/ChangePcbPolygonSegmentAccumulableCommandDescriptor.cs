/*
 * Describes a segment-change command for one polygon edge, keyed by the command name plus the edge
 * wrapper's Index.
 */
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public class ChangePcbPolygonSegmentAccumulableCommandDescriptor : BaseAccumulableCommandDescriptor
{
    public PcbPolyEdgeInterfaceWrapper Wrapper { get; }

    public ChangePcbPolygonSegmentAccumulableCommandDescriptor(PcbPolyEdgeInterfaceWrapper wrapper)
        : base(Guid.NewGuid().ToString())
    {
        Wrapper = wrapper;
    }

    protected override string GetKey()
    {
        // Wrapper must be non-null here, because Index is read at key time.
        return CommandName + Wrapper.Index.ToString();
    }
}
