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
    /// The definition of the harness type, or a new empty one when the project defines none.
    /// </summary>
    public HarnessConnectorDef GetOrCreateHarnessDefinition(string harnessType)
    {
      return HarnessDefs.TryGetValue(harnessType, out var harnessDefinition) ? harnessDefinition : new HarnessConnectorDef(harnessType, false);
    }

    /// <summary>
    /// Merges the definitions again; false when nothing was merged.
    /// </summary>
    public virtual bool RefreshHarnessDefinitions()
    {
      return false;
    }
  }
}
