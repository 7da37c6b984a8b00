// Stand-in for the host's interop interface SCHInterfaces.IHarnessDataModelUtils: the harness queries of the schematic server.
namespace SCHInterfaces
{
    public interface IHarnessDataModelUtils
    {
        IHarnessCompoundWire GetCompoundWireFromWireBreak(ISchHarnessWireBreak wireBreak);
        IHarnessCompoundWire GetCompoundWireFromPartialWire(ISchHarnessWire wire);
        IHarnessBundleContent GetBundleContent(ISchHarnessBundle bundle);
    }
}
