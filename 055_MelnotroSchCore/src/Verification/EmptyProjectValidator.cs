/*
 * Implements the project validator contract with three methods that ignore all their arguments.
 * Starting, conditionally starting or running long checks does nothing here.
 */
namespace Melnotro.Sch.Core.Verification
{
  using Melnotro.Sch.Core.Design;
  using Melnotro.Sch.Core.Model;
  using Melnotro.Sch.Data.Project.Interfaces;
  using Melnotro.Sch.Interfaces.Verification;

  /// <summary>
  /// Each call returns at once, so no checks run and any violations already in the manager stay as
  /// they were.
  /// </summary>
  public class EmptyProjectValidator : IProjectValidator
  {
    public void Start(ProjectData project, IErrorReportingOptions errorReportingOptions, IERCConnectionMatrix ercConnectionMatrix, ICompiledData compiledData, IViolationManager violationManager)
    {
    }

    public void StartIfNeeded(ProjectData project, IErrorReportingOptions errorReportingOptions, IERCConnectionMatrix ercConnectionMatrix, bool wereErrorLevelsModified, ICompiledData compiledData, IViolationManager violationManager)
    {
    }

    public void StartLongRunning(ProjectData project, IErrorReportingOptions errorReportingOptions, IERCConnectionMatrix ercConnectionMatrix, ICompiledData compiledData, IViolationManager violationManager)
    {
    }
  }
}
