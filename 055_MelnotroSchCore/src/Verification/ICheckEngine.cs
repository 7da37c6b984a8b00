/*
 * Declares running checks of the chosen types on compiled data, under error reporting options and
 * a connection matrix. The results come back either as a full list or as a sequence capped by a
 * limit.
 */
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Data.Project.Interfaces;
using Melnotro.Sch.Interfaces.Verification;
using System.Collections.Generic;

namespace Melnotro.Sch.Core.Verification
{
    public interface ICheckEngine
    {
        List<ISchViolation> Run(ICompiledData compiledData, IReadOnlyList<CheckType> checkTypes, IErrorReportingOptions errorReportingOptions,
            IERCConnectionMatrix ercConnectionMatrix);
        IEnumerable<ISchViolation> RunLimitAndOrderByRelevance(ICompiledData compiledData,
            IReadOnlyList<CheckType> checkTypes, IErrorReportingOptions errorReportingOptions,
            IERCConnectionMatrix ercConnectionMatrix, int limit);
    }
}
