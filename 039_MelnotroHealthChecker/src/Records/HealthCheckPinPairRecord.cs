using RT_PCB;

namespace Melnotro.HealthChecker.Records
{
    /// <summary>
    /// A pin pair (xSignal) that is broken, with the description it is shown under.
    /// </summary>
    public class HealthCheckPinPairRecord : HealthCheckPrimitiveRecord, IPCB_HealthCheckPinPairRecord
    {
        private readonly string description;

        public HealthCheckPinPairRecord(THealthCheckId argCheckId, int argViolationsCount, IPCB_PinPair argPinPair, string argDescription)
            : base(argCheckId, argViolationsCount, argPinPair as IPCB_Primitive)
        {
            description = argDescription;
        }

        public string GetDescription()
        {
            return description;
        }
    }
}
