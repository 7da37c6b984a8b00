using System.Collections.Generic;
using Melnotro.Sch.Data.Project.Harness;

namespace Melnotro.Sch.Core.Model.Harness
{
  /// <summary>
  /// The definitions of a harness file of the project that belongs to no sheet, as they were
  /// when taken.
  /// </summary>
  public class CustomHarnessDefinitionsStatic : SingleHarnessDefinitions
  {
    private readonly string harnessFilePath;

    public CustomHarnessDefinitionsStatic(string harnessFilePath, IReadOnlyDictionary<string, HarnessConnectorDef> harnessDefs) : base(harnessDefs)
    {
      this.harnessFilePath = harnessFilePath ?? string.Empty;
    }

    public override string GetHarnessFilePath()
    {
      return harnessFilePath;
    }
  }
}
