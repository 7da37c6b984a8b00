using System.IO;
using Melnotro.Sch.Data.Project.Harness;

namespace Melnotro.Sch.Core.Model.Harness
{
  /// <summary>
  /// The definitions of a harness file of the project that belongs to no sheet, read from it.
  /// </summary>
  public class CustomHarnessDefinitions : CustomHarnessDefinitionsStatic
  {
    public CustomHarnessDefinitions(string harnessFilePath) : base(harnessFilePath, null)
    {
      RefreshHarnessDefinitions();
    }

    public override bool RefreshHarnessDefinitions()
    {
      var harnessFilePath = GetHarnessFilePath();
      if (harnessFilePath.Length == 0 || !File.Exists(harnessFilePath))
      {
        HarnessDefs = NoHarnessDefs;
        return false;
      }

      HarnessDefs = HarnessDefinitionsUtils.CollectHarnessDefinitions(harnessFilePath);
      return true;
    }
  }
}
