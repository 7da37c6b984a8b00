/*
 * Finds parameters that share a name but differ in type or value, and reports each kind of
 * difference. Groups are formed per schematic from its sheet-level parameters, and per part across
 * all of its sub-parts. Names are compared case-insensitively, and empty names and "Rule" are
 * ignored. Process groups the parameters into the two dictionaries, and Check then turns each
 * group with more than one distinct type or value into a violation. Both dictionaries are cleared
 * before each group is built, so results never mix between schematics or parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations;
using Melnotro.Sch.Validation.Violations.Parameters;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Parameters
{
  public class SameParameterWithDifferencesCheck : ProjectViolationCheck
  {
    /// <summary>
    /// Holds the first parameter seen for each name, together with its owning object, until a
    /// second parameter with that name appears.
    /// </summary>
    private readonly Dictionary<string, Tuple<Parameter, CoreObject>> paramsFirstOccurrences =
      new Dictionary<string, Tuple<Parameter, CoreObject>>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Holds a container only for names seen at least twice, so a parameter that occurs once is
    /// never reported.
    /// </summary>
    private readonly Dictionary<string, SameParametersContainer> sameParametersContainers =
      new Dictionary<string, SameParametersContainer>(StringComparer.OrdinalIgnoreCase);

    public SameParameterWithDifferencesCheck()
      : base(new[]
      {
        TErrorKind.NethierarchySameParamDifferentTypes,
        TErrorKind.NethierarchySameParamDifferentValues
      })
    {
    }

    public override void Visit(ProjectData project, CompiledData compiledData)
    {
      base.Visit(project, compiledData);

      // Each schematic is processed and checked on its own, with state cleared beforehand.
      foreach (var schematicData in project.Schematics.Values)
      {
        paramsFirstOccurrences.Clear();
        sameParametersContainers.Clear();
        foreach (var parameter in schematicData.Parameters)
        {
          this.Process(parameter, schematicData);
        }

        this.Check();
      }
    }

    public override void Visit(IPartInfo partInfo)
    {
      // The state is cleared for each part, so only parameters on the sub-parts of one part are
      // compared with each other.
      paramsFirstOccurrences.Clear();
      sameParametersContainers.Clear();

      foreach (var partData in partInfo.GetSubParts())
      {
        foreach (var parameter in partData.Part.Parameters)
        {
          this.Process(parameter, partData.Part);
        }
      }

      this.Check();
    }
    private void Process(Parameter parameter, CoreObject associatedObject)
    {
      var paramName = parameter.Name;
      if (string.IsNullOrEmpty(paramName))
      {
        return;
      }

      // Parameters named "Rule", in any letter case, are left out of the comparison.
      if (paramName.Equals("Rule", StringComparison.OrdinalIgnoreCase))
      {
        return;
      }

      if (!paramsFirstOccurrences.ContainsKey(paramName))
      {
        paramsFirstOccurrences.Add(paramName, new Tuple<Parameter, CoreObject>(parameter, associatedObject));
        return;
      }

      // On the second occurrence of a name, a container is created and seeded with the stored
      // first parameter, its type and its value. The later occurrence is then added below.
      if (!sameParametersContainers.TryGetValue(paramName, out var container))
      {
        sameParametersContainers.Add(paramName, container = new SameParametersContainer());
        var firstParam = paramsFirstOccurrences[paramName];
        container.Parameters.Add(firstParam);
        container.DifferentTypes.Add(firstParam.Item1.GetParamType().ConvertToParameterKind());
        container.DifferentValues.Add(firstParam.Item1.Value);
      }

      container.Parameters.Add(new Tuple<Parameter, CoreObject>(parameter, associatedObject));
      var paramKind = parameter.GetParamType().ConvertToParameterKind();
      if (!container.DifferentTypes.Contains(paramKind))
      {
        container.DifferentTypes.Add(paramKind);
      }

      var paramValue = parameter.Value;
      // Values are compared case-insensitively. For example, "5%", "5%" and "10%" on three
      // sub-parts give two distinct values and one violation that lists all three parameters.
      if (!container.DifferentValues.Contains(paramValue, StringComparer.OrdinalIgnoreCase))
      {
        container.DifferentValues.Add(paramValue);
      }
    }

    private void Check()
    {
      foreach (var container in sameParametersContainers.Values)
      {
        // Type and value differences are tested separately, so a single group can yield both
        // violations.
        if (container.DifferentTypes.Count > 1)
        {
          this.AddViolation(
            new SameParameterWithDifferentTypes(TErrorKind.NethierarchySameParamDifferentTypes, container.Parameters,
              container.DifferentTypes), NoErcsCollectiveInfo.Empty);
        }

        if (container.DifferentValues.Count > 1)
        {
          this.AddViolation(
            new SameParameterWithDifferentValues(TErrorKind.NethierarchySameParamDifferentValues, container.Parameters,
              container.DifferentValues), NoErcsCollectiveInfo.Empty);
        }
      }
    }

    /// <summary>
    /// Collects every parameter sharing one name, along with the distinct parameter kinds and
    /// values found among them.
    /// </summary>
    private class SameParametersContainer
    {
      public List<Tuple<Parameter, CoreObject>> Parameters { get; } = new();
      public List<TParameterKind>               DifferentTypes { get; } = new();
      public List<string>                       DifferentValues { get; } = new();
    }
  }
}
