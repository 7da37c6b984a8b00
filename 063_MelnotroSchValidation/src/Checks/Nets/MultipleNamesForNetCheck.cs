/*
 * Reports nets that are given more than one distinct name by their naming objects.
 * Visit(ProjectData, CompiledData) must run first, because it stores the project options and
 * builds the NetItemsIdsProvider that the signal visits use. Each plain or wide signal resets the
 * per-net containers and skips objects on device sheets. It then collects each naming object's
 * name twice, without and with the multi-channel part, and adds a violation when both collections
 * hold more than one entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Data.Project;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations;
using Melnotro.Sch.Validation.Violations.Nets;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Nets
{
  public class MultipleNamesForNetCheck : ProjectViolationCheck
  {
    /// <summary>
    /// This list pairs each naming object with its full name for the current signal. It is
    /// replaced, not cleared, per signal, so a list already passed to an earlier violation is not
    /// the one reused.
    /// </summary>
    private List<Tuple<ObjectInfo, string>> namingObjects;
    private NetItemsIdsProvider netItemsIdsProvider;
    private Data.Project.Project.ProjectOptions projectOptions;
    /// <summary>
    /// Caches each schematic's device-sheet status by id, so every schematic is looked up only once
    /// across all signals.
    /// </summary>
    private readonly Dictionary<Layer2Id, bool> schematicsReadOnlyStatusesMap = new Dictionary<Layer2Id, bool>();
    /// <summary>
    /// Distinct names without the multi-channel part, compared case-insensitively and cleared for
    /// each signal.
    /// </summary>
    private readonly HashSet<string> differentSignalNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Distinct names including the multi-channel part, compared case-insensitively and cleared for
    /// each signal.
    /// </summary>
    private readonly HashSet<string> differentSignalFullNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    public MultipleNamesForNetCheck() : base(new[] { TErrorKind.MultiplenamesNet })
    {
    }

    public override void Visit(ProjectData project, CompiledData compiledData)
    {
      // The base visit runs first, before the options and provider used by the signal visits are
      // set up.
      base.Visit(project, compiledData);
      this.projectOptions = compiledData.ProjectOptions;
      this.netItemsIdsProvider = new NetItemsIdsProvider(project, compiledData.Hierarchies, projectOptions,
        compiledData.DifferentialPairNameResolver, compiledData.HierarchyMode);
    }

    public override void VisitSignal(SignalInfo signal)
    {
      Visit(signal);
    }

    public override void VisitWideSignal(SignalInfo signal)
    {
      Visit(signal);
    }

    private void Visit(SignalInfo signal)
    {
      SetupContainers();

      foreach (var signalObject in signal.Objects)
      {
        // Objects from device sheets never contribute names.
        if (ComesFromReadOnlySchematic(signalObject))
        {
          continue;
        }

        // Power objects, net labels and signal harnesses always name a net. Ports and sheet
        // entries do so only when the matching project option allows it, and other object types
        // are ignored.
        switch (signalObject.Type)
        {
          case TObjectId.Power:
          case TObjectId.NetLabel:
          case TObjectId.SignalHarness:
            ProcessObject(signalObject);
            break;
          case TObjectId.Port:
            if (this.projectOptions.AllowPortsToNameNets)
            {
              ProcessObject(signalObject);
            }

            break;
          case TObjectId.SheetEntry:
            if (this.projectOptions.AllowSheetEntriesToNameNets)
            {
              ProcessObject(signalObject);
            }

            break;
        }
      }

      // Both sets must hold more than one entry. If two labels differ only in their multi-channel
      // part, the plain-name set holds one entry and no violation is added.
      if (differentSignalNames.Count > 1 && differentSignalFullNames.Count > 1)
      {
        var netName = GetNetName(signal);
        var sourceObject = signal.FullNameInfo.SourceObject;
        var connectionId = sourceObject.GetConnectionId();
        // The link is taken from the source object's connection when it has one. Otherwise the
        // first signal object whose value is a ConnectionLink is used, and the result is null if
        // there is none.
        var connectionLink = connectionId != Layer2Id.Empty
          ? Schematics.Get(sourceObject.GetSchematicId()).GetConnectionLink(connectionId)
          : signal.Objects.FirstOrDefault(obj => obj.Value is ConnectionLink)?.Value as ConnectionLink;

        var filePath = UDMUtils.DetermineDocumentPathFromSignal(signal);

        this.AddViolation(
          new Violations.Nets.MultipleNamesForNet(TErrorKind.MultiplenamesNet, netName, namingObjects, connectionLink,
            filePath),
          SuppressionProvider.GetNoErcsCollectiveInfo(signal));
      }
    }

    private void SetupContainers()
    {
      differentSignalNames.Clear();
      differentSignalFullNames.Clear();
      namingObjects = new List<Tuple<ObjectInfo, string>>();
    }

    private bool ComesFromReadOnlySchematic(ObjectInfo signalObject)
    {
      var schematicId = signalObject.Value.GetSchematicId();

      if (!schematicsReadOnlyStatusesMap.TryGetValue(schematicId, out var isReadOnly))
      {
        // The assignment inside the call stores the looked-up status in isReadOnly as well as in
        // the cache.
        schematicsReadOnlyStatusesMap.Add(schematicId, isReadOnly = this.Schematics.Get(schematicId).IsDeviceSheet);
      }

      return isReadOnly;
    }

    private void ProcessObject(ObjectInfo signalObject)
    {
      // The same object is named twice, through the two provider methods, to fill the plain-name
      // and full-name sets.
      var name = GetSignalNameFromObject(signalObject, netItemsIdsProvider.GetIdWithoutMultiChannelPart);
      var fullName = GetSignalNameFromObject(signalObject, netItemsIdsProvider.GetIdWithMultiChannelPart);
      differentSignalNames.Add(name);
      differentSignalFullNames.Add(fullName);
      namingObjects.Add(new Tuple<ObjectInfo, string>(signalObject, fullName));
    }

    private string GetSignalNameFromObject(ObjectInfo signalObject, Func<ObjectInfo, string> signalNameProvider)
    {
      // A sheet entry with a repeat value has that value appended, so an id of "D" with repeat
      // value 3 becomes "D3". Repeated entries therefore produce distinct names.
      if (signalObject.Type == TObjectId.SheetEntry && signalObject.RepeatValue != null)
      {
        return $"{signalNameProvider(signalObject)}{signalObject.RepeatValue.Value}";
      }

      return signalNameProvider(signalObject);
    }
  }
}
