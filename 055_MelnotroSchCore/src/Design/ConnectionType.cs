/*
 * Lists connection kinds: no object, net, bus or signal harness.
 */
namespace Melnotro.Sch.Core.Design
{
    public enum ConnectionType
    {
        eNoObject,
        eNet,
        eBus,
        eSignalHarness
    }
}
