using RT_PCB;

namespace Melnotro.HealthChecker.Records
{
    /// <summary>
    /// What one check found on one object: the check and the number of violations.
    /// </summary>
    public class HealthCheckRecord : IPCB_HealthCheckRecord
    {
        private readonly THealthCheckId checkId;
        private readonly int violationsCount;

        public HealthCheckRecord(THealthCheckId argCheckId, int argViolationsCount)
        {
            checkId = argCheckId;
            violationsCount = argViolationsCount;
        }

        public THealthCheckId GetCheckId()
        {
            return checkId;
        }

        public int GetViolationsCount()
        {
            return violationsCount;
        }
    }
}
