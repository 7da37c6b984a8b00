using System.Collections.Generic;
using Melnotro.Sch.Data.Project.Harness;

namespace Melnotro.Sch.Core.Model.Harness
{
  /// <summary>
  /// Collection of harness definitions that can be imported to a harness 
  /// in a schematic file or to a harness in a harness file.
  /// </summary>
  public abstract class SingleHarnessDefinitions : HarnessDefinitionsBase
  {
    /// <summary>
    /// Constructor for deserialization.
    /// </summary>
    protected SingleHarnessDefinitions() : base() { }
    
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="harnessDefs">Definitions collection in source file coding style.</param>
    protected SingleHarnessDefinitions(IReadOnlyDictionary<string, HarnessConnectorDef> harnessDefs) : base(harnessDefs) { }
   
    /// <summary>
    /// Returns harness path.
    /// </summary>
    /// <returns>Harness path.</returns>
    public virtual string GetHarnessFilePath()
    {
      // The base returns an empty string, meaning no harness file path; derived definitions
      // holders override this to supply their own.
      return string.Empty;
    }

    /// <summary>
    /// Refreshes definitions based on a harness path set in different way for different harness object where definitions are stored.
    /// </summary>
    /// <remarks>
    /// Refreshing of harness definitions should be performed based on a harness path property after several schematic sheets are
    /// loaded. It's the only situation in our application when data should be updated outside of graph, so the current hack
    /// seems to be the only available and relatively simple decision.
    /// </remarks>
    /// <returns>True if refreshing was successful, false otherwise.</returns>
    public virtual bool RefreshHarnessDefinitions()
    {
      // The base performs no refresh and reports failure, so callers must treat false as nothing
      // having been reloaded.
      return false;
    }
  }
}
