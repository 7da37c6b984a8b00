namespace Melnotro.Sch.SignalCreator.Model
{
    /// <summary>
    /// The kind of a compiled signal, as its <see cref="SignalContext"/> gives it. The compiler's
    /// adapters name the same kinds by their net names (Net, SubNet, WideNet, BusNet, Harness).
    /// </summary>
    public enum SignalType
    {
        /// <summary>
        /// No kind: no context gives it.
        /// </summary>
        INVALID = -1,
        eNormal,
        eSub,
        eWide,
        eBus,
        eHarness,
        Net = eNormal,
        SubNet = eSub,
        Wide = eWide,
        WideNet = eWide,
        BusNet = eBus,
        eBusSignal = eBus,
        Harness = eHarness,
    }
}
