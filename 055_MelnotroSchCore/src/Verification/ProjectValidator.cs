/*
 * Runs schematic checks through one check engine shared by all instances and passes the results to
 * a violation consumer. Start, and StartIfNeeded when error levels were modified, run the default
 * schematic and project checks, replace existing violations and set a flag. StartLongRunning runs
 * the long schematic checks only while that flag is set, appends their results and then clears it.
 * Each default run therefore allows at most one long run.
 */
namespace Melnotro.Sch.Core.Verification
{
  using Melnotro.Sch.Base.Utils;
  using Melnotro.Sch.Core.Design;
  using Melnotro.Sch.Core.Model;
  using Melnotro.Sch.Data.Project.Interfaces;
  using Melnotro.Sch.Interfaces.Verification;
  using NLog;
  using System.Collections.Generic;
  using System.Diagnostics;

  public class ProjectValidator : IProjectValidator
  {
    /// <summary>
    /// Passed to the engine as the limit on how many results it returns, ordered by relevance.
    /// </summary>
    private const int MaxReportedViolations = 1000;

    private static readonly Logger Logger;

    private readonly IViolationConsumer violationConsumer;
    private bool needStartLongRunning;

    public static IReadOnlyList<CheckType> DefaultCheckTypes { get; }
    public static IReadOnlyList<CheckType> LongRunningCheckTypes { get; }

    /// <summary>
    /// Resolved once in the static constructor from an optional provider registration.
    /// </summary>
    private static ICheckEngine Engine { get; }

    static ProjectValidator()
    {
      Logger = LogManager.GetCurrentClassLogger();
      Engine = IoCProvider.ResolveOptional<IProjectValidatorProvider>()?.GetCheckEngine();
      DefaultCheckTypes = new List<CheckType>
        { CheckType.eSchematic, CheckType.eProject };
      LongRunningCheckTypes = new List<CheckType>
        { CheckType.eSchematicLong };
    }

    public ProjectValidator(IViolationConsumer violationConsumer)
    {
      this.violationConsumer = violationConsumer;
    }

    /// <summary>
    /// Every public entry point goes through here. deleteExisting decides whether the consumer
    /// replaces or appends, and info only labels the log line.
    /// </summary>
    private void Start(IErrorReportingOptions errorReportingOptions, IERCConnectionMatrix ercConnectionMatrix, ICompiledData compiledData, int projectVersion, IViolationManager violationManager, IReadOnlyList<CheckType> checkTypes, bool deleteExisting, string info)
    {
      Stopwatch stopwatch = Stopwatch.StartNew();

      var violations = Engine.RunLimitAndOrderByRelevance(compiledData, checkTypes, errorReportingOptions, ercConnectionMatrix, MaxReportedViolations);

      violationConsumer.Consume(violations, violationManager, deleteExisting);

      // Logs the project version, the elapsed time as seconds with milliseconds, and the info
      // label.
      Logger.Info("(V{2}) ({0:s\\.fff} s) ERC {1} completed", stopwatch.Elapsed, info, projectVersion);
    }

    public void Start(ProjectData project, IErrorReportingOptions errorReportingOptions, IERCConnectionMatrix ercConnectionMatrix, ICompiledData compiledData, IViolationManager violationManager)
    {
      Start(errorReportingOptions, ercConnectionMatrix, compiledData, project.Version, violationManager,
        DefaultCheckTypes, deleteExisting: true, "default");

      needStartLongRunning = true;
    }

    public void StartIfNeeded(ProjectData project, IErrorReportingOptions errorReportingOptions, IERCConnectionMatrix ercConnectionMatrix,
      bool wereErrorLevelsModified, ICompiledData compiledData, IViolationManager violationManager)
    {
      // With unmodified error levels nothing runs and the flag keeps its previous value.
      if (wereErrorLevelsModified)
      {
        Start(errorReportingOptions, ercConnectionMatrix, compiledData, project.Version, violationManager,
          DefaultCheckTypes, deleteExisting: true, "default");

        needStartLongRunning = true;
      }
    }

    public void StartLongRunning(ProjectData project, IErrorReportingOptions errorReportingOptions,
      IERCConnectionMatrix ercConnectionMatrix, ICompiledData compiledData, IViolationManager violationManager)
    {
      if (needStartLongRunning)
      {
        Start(errorReportingOptions, ercConnectionMatrix, compiledData, project.Version, violationManager,
          LongRunningCheckTypes, deleteExisting: false, "long running");

        needStartLongRunning = false;
      }
    }
  }
}
