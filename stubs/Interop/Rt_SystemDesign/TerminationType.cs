// Stand-in for the host's interop enum Rt_SystemDesign.TerminationType.
namespace Rt_SystemDesign
{
    public enum TerminationType
    {
        eUndefined,
        eWire,
        Connector,
        CrimpFerrule,
        WireTermination,
        Jumper,
        Wire = eWire,
        ttWire = eWire
    }
}
