/*
 * Reports port names that appear on more than one unmasked port, but only in hierarchical modes.
 * Visit(CompiledData) must run before the port visits, because it sets the flag they read. Each
 * name is evaluated once: the first port carrying it triggers the lookup of all its occurrences
 * through the ports collector.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Nets;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Nets
{
  public class DuplicatedPortsCheck : SchematicViolationCheck
  {
    private readonly HashSet<string> checkedNames;
    /// <summary>
    /// This flag is cached from the compiled data's hierarchy mode. While it is false, every port
    /// visit returns immediately.
    /// </summary>
    private          bool            isOneOfHierarchicalScopes;

    public DuplicatedPortsCheck() : base(new[] { TErrorKind.DuplicatedPorts })
    {
      checkedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    }

    public override void Visit(CompiledData compiledData)
    {
      isOneOfHierarchicalScopes = compiledData.HierarchyMode.IsOneOfHierarchicalScopes();
    }

    public override void Visit(Port port)
    {
      if (!isOneOfHierarchicalScopes)
      {
        return;
      }

      var name = port.GetName();
      var occurrences = Schematic.GetPortsCollector().GetOccurrences(name);
      // The name is marked as checked before masked ports are filtered out. A name whose
      // occurrences are mostly masked is therefore not re-examined when its other ports are
      // visited.
      if (occurrences.Count > 1 && checkedNames.Add(name))
      {
        var portsList = new List<Port>();
        foreach (var occurrence in occurrences)
        {
          var portObj = Schematic.GetObject<Port>(occurrence);
          if (!Schematic.IsMasked(portObj))
          {
            portsList.Add(portObj);
          }
        }

        // Masked ports are left out of the list. For example, three "CLK" ports with one masked
        // yield two entries and one violation, while two ports with one masked yield none.
        if (portsList.Count > 1)
        {
          AddViolation(new Violations.Nets.DuplicatedPorts(TErrorKind.DuplicatedPorts, name, portsList),
            Suppression.GetNoErcsCollectiveInfo(port));
        }
      }
    }
  }
}
