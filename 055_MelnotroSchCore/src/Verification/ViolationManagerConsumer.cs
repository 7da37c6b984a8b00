/*
 * Copies violations from a check run into a violation manager, clearing the manager first if
 * asked. It then sorts the manager and logs the incoming count, the total count and the elapsed
 * time.
 */
namespace Melnotro.Sch.Core.Verification
{
  using Melnotro.Sch.Interfaces.Verification;
  using NLog;
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;

  public class ViolationManagerConsumer : IViolationConsumer
  {
    private static readonly Logger Logger;

    static ViolationManagerConsumer()
    {
      Logger = LogManager.GetCurrentClassLogger();
    }

    /// <summary>
    /// Has no body, but calling it runs the static constructor, which creates the logger.
    /// </summary>
    public static void Init()
    {
    }

    public void Consume(IEnumerable<ISchViolation> violations, IViolationManager violationManager, bool deleteExisting)
    {
      Stopwatch stopwatch = Stopwatch.StartNew();
      // A null manager throws before anything is cleared or added.
      if (violationManager == null)
      {
        throw new ArgumentException("ViolationManager can't be null.");
      }
      if (deleteExisting)
      {
        violationManager.ClearViolations();
      }

      int count = 0;
      foreach (ISchViolation violation in violations)
      {
        count++;
        violationManager.AddViolation(violation);
      }
      violationManager.Sort();

      Logger.Info("({3:s\\.fff} s) ViolationManagerConsumer (Incoming violations:{0}, Total violations:{1}, Delete existing:{2})",
          count, violationManager.GetViolations().Count, deleteExisting, stopwatch.Elapsed);
    }
  }
}
