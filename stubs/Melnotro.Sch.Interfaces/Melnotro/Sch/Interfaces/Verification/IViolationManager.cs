// Stand-in for the host's Melnotro.Sch.Interfaces.Verification.IViolationManager: the violations a project holds.
using System.Collections.Generic;

namespace Melnotro.Sch.Interfaces.Verification
{
    public interface IViolationManager
    {
        void ClearViolations();
        void AddViolation(ISchViolation violation);
        void Sort();
        IReadOnlyList<ISchViolation> GetViolations();
    }
}
