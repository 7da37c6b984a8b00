using System.Collections.Generic;
using Melnotro.Sch.Data.Project.Harness;

namespace Melnotro.Sch.Core.Model.Harness
{
  /// <summary>
  /// The harness definitions of one sheet as they were when taken; they follow no file.
  /// </summary>
  public class SchematicHarnessDefinitionsStatic : SingleHarnessDefinitions
  {
    public SchematicHarnessDefinitionsStatic(IReadOnlyDictionary<string, HarnessConnectorDef> harnessDefs) : base(harnessDefs) { }

    /// <summary>
    /// Takes the harness file path again after the sheet's path changed.
    /// </summary>
    public virtual void RefreshHarnessFilePath() { }

    /// <summary>
    /// Lets changes of the harness file reach these definitions while the sheet is open.
    /// </summary>
    public virtual void EnableHarnessFileUpdates() { }

    public virtual void DisableHarnessFileUpdates() { }
  }
}
