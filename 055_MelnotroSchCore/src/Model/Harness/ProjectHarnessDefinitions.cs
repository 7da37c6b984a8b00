/*
 * Rebuilds the project's harness definitions from a provider on each refresh. HarnessDefs is
 * replaced with the merge of every schematic's definitions followed by every custom file's.
 */
using System.Linq;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Data.Project.Harness;

namespace Melnotro.Sch.Core.Model.Harness
{
  /// <summary>
  /// The definitions of all sheets and custom harness files of a project, merged in that order.
  /// </summary>
  public class ProjectHarnessDefinitions : ProjectHarnessDefinitionsStatic
  {
    private readonly ISingleHarnessDefinitionsProvider provider;

    public ProjectHarnessDefinitions(ISingleHarnessDefinitionsProvider provider) : base(null)
    {
      this.provider = provider;
    }

    public override bool RefreshHarnessDefinitions()
    {
      var schematicDefinitions = provider.GetSchematicHarnessDefinitions().Select(definitions => definitions.HarnessDefs.Values);
      var customDefinitions = provider.GetCustomHarnessDefinitionsMap().Values.Select(definitions => definitions.HarnessDefs.Values);
      HarnessDefs = HarnessDefinitionsUtils.MergeHarnessDefinitions(schematicDefinitions.Concat(customDefinitions));
      // Always reports success, whether or not the merged content differs from before.
      return true;
    }
  }
}
