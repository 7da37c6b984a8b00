// Stand-in for the host's Melnotro.Sch.Interfaces.Verification.IViolationConsumer: takes a batch of violations into a manager.
using System.Collections.Generic;

namespace Melnotro.Sch.Interfaces.Verification
{
    public interface IViolationConsumer
    {
        void Consume(IEnumerable<ISchViolation> violations, IViolationManager violationManager, bool deleteExisting);
    }
}
