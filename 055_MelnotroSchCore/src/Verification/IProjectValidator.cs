/*
 * Declares how validation starts: a provider hands out the check engine, and a validator offers a
 * normal start, a conditional start that is told whether error levels changed, and a long running
 * start. Each start takes the project, the reporting options, the connection matrix, the compiled
 * data and a violation manager.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Data.Project.Interfaces;
using Melnotro.Sch.Interfaces.Verification;

namespace Melnotro.Sch.Core.Verification
{
    public interface IProjectValidatorProvider
    {
        ICheckEngine GetCheckEngine();
    }
    
    public interface IProjectValidator
    {
        void Start(ProjectData project, IErrorReportingOptions errorReportingOptions, IERCConnectionMatrix ercConnectionMatrix,
            ICompiledData compiledData, IViolationManager violationManager);

        void StartIfNeeded(ProjectData project, IErrorReportingOptions errorReportingOptions, IERCConnectionMatrix ercConnectionMatrix,
            bool wereErrorLevelsModified, ICompiledData compiledData, IViolationManager violationManager);

        void StartLongRunning(ProjectData project, IErrorReportingOptions errorReportingOptions,
            IERCConnectionMatrix ercConnectionMatrix, ICompiledData compiledData, IViolationManager violationManager);
    }
}
