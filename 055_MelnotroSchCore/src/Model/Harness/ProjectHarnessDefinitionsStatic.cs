using System.Collections.Generic;
using Melnotro.Sch.Data.Project.Harness;

namespace Melnotro.Sch.Core.Model.Harness
{
  /// <summary>
  /// The definitions of all sheets and custom harness files of a project merged, as they were
  /// when taken.
  /// </summary>
  public class ProjectHarnessDefinitionsStatic : HarnessDefinitionsBase
  {
    public ProjectHarnessDefinitionsStatic(IReadOnlyDictionary<string, HarnessConnectorDef> harnessDefs) : base(harnessDefs) { }

    /// <summary>
    /// Merges the definitions again; false when nothing was merged.
    /// </summary>
    public virtual bool RefreshHarnessDefinitions()
    {
      return false;
    }
  }
}
