/*
 * Loads the validation assembly from the folder of the assembly that contains ProjectValidator,
 * and creates its checker type through a parameterless constructor.
 */
namespace Melnotro.Sch.Core.Verification
{
  using NLog;
  using System;
  using System.IO;
  using System.Reflection;

  public class ProjectValidatorProvider : IProjectValidatorProvider
  {
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    public ICheckEngine GetCheckEngine()
    {
      string basePath = Path.GetDirectoryName(typeof(ProjectValidator).Assembly.Location);
      try
      {
        Type type = Assembly.LoadFrom(Path.Combine(basePath, "Melnotro.Sch.Validation.dll")).GetType("Melnotro.Sch.Validation.CheckEngine.Checker");
        if (type != null)
        {
          // Returns null if the type is absent or does not implement ICheckEngine. Load errors are
          // logged as fatal and rethrown.
          return Activator.CreateInstance(type) as ICheckEngine;
        }
      }
      catch (Exception ex)
      {
        Logger.Fatal(ex);
        throw;
      }
      return null;
    }
  }
}
