/*
 * Gives every harness definitions holder a map keyed by harness type. A null map passed in is
 * replaced by one shared empty map, and subclasses can swap the map later through the protected
 * setter.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Data.Project.Harness;

namespace Melnotro.Sch.Core.Model.Harness
{
  /// <summary>
  /// Harness definitions keyed by harness type, ignoring case.
  /// </summary>
  public abstract class HarnessDefinitionsBase
  {
    protected static readonly IReadOnlyDictionary<string, HarnessConnectorDef> NoHarnessDefs =
      new Dictionary<string, HarnessConnectorDef>(StringComparer.OrdinalIgnoreCase);

    protected HarnessDefinitionsBase() : this(null) { }

    protected HarnessDefinitionsBase(IReadOnlyDictionary<string, HarnessConnectorDef> harnessDefs)
    {
      HarnessDefs = harnessDefs ?? NoHarnessDefs;
    }

    public IReadOnlyDictionary<string, HarnessConnectorDef> HarnessDefs { get; protected set; }
  }
}
